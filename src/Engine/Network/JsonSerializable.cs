/*
 * Base for types that read themselves from a JsonObject and write themselves to one. Its
 * JsonObject constructor calls fromJsonObject at once.
 */
using LitJson;

namespace Engine.Network
{
    abstract public class JsonSerializable
    {
        public abstract void fromJsonObject(JsonObject jo);
        public abstract JsonObject toJsonObject();

        protected JsonSerializable(){}
        protected JsonSerializable(JsonObject jo)
        {
            this.fromJsonObject(jo);
        }
    }
}
