/*
 * Serializes a world map node. The base node fields come first, then the state byte, the battle
 * task and the mission file name. The size, write and read methods must agree on these fields and
 * their order, and Equals and GetHashCode cover the same fields after the base ones.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.task;

namespace Messages.node
{
    /// <summary>
    /// A playable node: the base node fields, then its state, its battle task (flagged null when
    /// no battle runs) and the file name of its mission. It declares no message Id of its own.
    /// </summary>
    public class RxWorldMap_ServerNode : RxWorldMap_BaseServerNode, IEquatable<RxWorldMap_ServerNode>
    {
        public RxWorldMap_ServerNodeState nodeState;
        /// <summary>
        /// Created up front because FromBinary fills it in place.
        /// </summary>
        public RxWorldMap_BattleTask nodeTask = new RxWorldMap_BattleTask();
        public string missionFileName;

        /// <summary>
        /// new hides the base constant of the same name. The node is not fixed size because the
        /// task and the string vary in length.
        /// </summary>
        public new const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// Adds up what ToBinary writes. For example, a 10-byte task and a 6-byte string add 17
        /// bytes to the base size.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The trailing 1 is nodeState, sent as one byte.
            return base.GetBinarySize(__referenceDate) + this.nodeTask.GetBinarySize(__referenceDate) + GetSize_String(this.missionFileName) + 1;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            // The byte cast keeps only the low eight bits, so state values must stay within 0 to
            // 255 to survive the round trip.
            Write_uint8(__data, (byte)this.nodeState);
            this.nodeTask.ToBinary(__data, __referenceDate);
            Write_String(__data, this.missionFileName);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Reads follow the exact write order. A byte with no matching state member still
            // converts, leaving an unnamed value in the field.
            this.nodeState = (RxWorldMap_ServerNodeState)Read_uint8(__data);
            this.nodeTask.FromBinary(__data, __referenceDate);
            this.missionFileName = Read_String(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "nodeState = " + NullableToString(this.nodeState) + "; nodeTask = " + NullableToString(this.nodeTask) + "; missionFileName = " + NullableToString(this.missionFileName) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_ServerNode)
                return Equals((RxWorldMap_ServerNode)obj);
            return false;
        }

        public bool Equals(RxWorldMap_ServerNode other)
        {
            // Base fields are compared first, so nodes with different base data are unequal
            // whatever the fields below hold.
            if (!base.Equals(other)) { return false; }
            if (!Object.Equals(this.nodeState, other.nodeState)) { return false; }
            if (!Object.Equals(this.nodeTask, other.nodeTask)) { return false; }
            if (!Object.Equals(this.missionFileName, other.missionFileName)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            // Starts from the base hash and folds in each field with multiplier 23, in the same
            // order Equals compares them.
            int hash = base.GetHashCode();

            hash = hash * 23 + NullableGetHashCode(this.nodeState);
            hash = hash * 23 + NullableGetHashCode(this.nodeTask);
            hash = hash * 23 + NullableGetHashCode(this.missionFileName);
            return hash;
        }
    };
}
