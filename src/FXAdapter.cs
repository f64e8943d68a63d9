/*
 * Base class for effect adapters with no-op activate, deactivate and init hooks; subclasses set
 * _ident in Awake, which Unity runs before this Start check.
 */
using UnityEngine;
using DG.Tweening;

public class FXAdapter : MonoBehaviour 
{
	protected string _ident = string.Empty;


	public virtual void activate()
	{

	}


	public virtual void deactivate()
	{

	}


	public virtual void init( CharacterSpawnController parent )
	{

	}


	public string ident
	{
		get{ return _ident; }
	}


	void Start()
	{
		// An empty ident means the subclass never assigned one, so an error is logged locally and
		// remotely.
		if( ident == string.Empty )
		{
			RxLog.Error("ERROR:  FXAdapter with no ident on gameObject " + gameObject, RxLog.ReportingMethod.LocalAndRemote );
		}
	}


}
