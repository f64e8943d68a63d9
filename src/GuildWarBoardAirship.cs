/*
 * Moves an airship sprite across the board in fixed ticks using coroutines. MoveTo flies it to a
 * random point above and beside a position, mirroring the sprite when it heads right.
 * SpawnAnimationAndMoveTo first rises straight up while growing from a small scale, then chains
 * into the same move. Each public call stops the current movement and restores the scale captured
 * in Awake.
 */
using System.Collections;
using UnityEngine;

public class GuildWarBoardAirship : MonoBehaviour {
    /// <summary>
    /// Random target offsets: x from -8 to 8 and y from 15 to 20 above the given position, with
    /// these defaults.
    /// </summary>
    public float minXOffset = -8, maxXOffset = 8, minYOffset = 15, maxYOffset = 20;
    public float moveSpeed = 20, updateRate = .1f;
    public SpriteRenderer airshipSprite;

    private Vector3 _startScale;

    private void Awake() {
        _startScale = transform.localScale;
    }

    public void Init(Color airshipColor) {
        airshipSprite.color = airshipColor;
    }

    public void MoveTo(Vector3 position) {
        StopAllCoroutines();
        transform.localScale = _startScale;
        StartCoroutine(MoveToRoutine(position));
    }

    private IEnumerator MoveToRoutine(Vector3 position) {
        Vector3 target = position + new Vector3(Random.Range(minXOffset, maxXOffset), Random.Range(minYOffset, maxYOffset), 0);
        var diff = target - transform.position;
        // With the defaults, each tick moves 20 × 0.1 = 2 units and stops within 1 unit of the
        // target; a zero-length move gives a zero step, and the loop never runs.
        var step = diff.normalized * moveSpeed * updateRate;
        var moveThreshold = step.magnitude / 2;

        if (step.x > 0) {
            transform.localScale = new Vector3(-1 * _startScale.x, _startScale.y, _startScale.z);
        } else {
            transform.localScale = _startScale;
        }

        while (Mathf.Abs(Vector3.Distance(transform.position, target)) > moveThreshold) {
            yield return new WaitForSeconds(updateRate);
            transform.position += step;
        }
    }

    public void SpawnAnimationAndMoveTo(Vector3 position) {
        StopAllCoroutines();
        transform.localScale = _startScale;
        StartCoroutine(SpawnAnimationRoutine(position));
    }

    private IEnumerator SpawnAnimationRoutine(Vector3 position) {
        Vector3 target = transform.position + new Vector3(0, Random.Range(minYOffset, maxYOffset), 0);
        var diff = target - transform.position;
        var step = diff.normalized * moveSpeed * updateRate;
        var moveThreshold = step.magnitude / 2;
        // Example: a rise of 17 gives 2-unit steps, 8 steps and scaleStep = start / 8, so the ship
        // starts at an eighth of its size and grows each tick. The final line restores the exact
        // start scale.
        var steps = (int)(diff.magnitude / step.magnitude);
        var scaleStep = _startScale / steps;
        transform.localScale = scaleStep;

        while (Mathf.Abs(Vector3.Distance(transform.position, target)) > moveThreshold) {
            yield return new WaitForSeconds(updateRate);
            transform.position += step;
            transform.localScale += scaleStep;
        }
        
        yield return new WaitForSeconds(updateRate);
        transform.localScale = _startScale;
        // Runs the move as a nested coroutine, so StopAllCoroutines in either public method stops
        // both stages.
        yield return StartCoroutine(MoveToRoutine(position));
    }
}
