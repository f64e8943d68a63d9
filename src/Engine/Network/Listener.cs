namespace Engine.Network
{
	/// <summary>
	/// A method that receives a network message of type T.
	/// </summary>
	/// <typeparam name="T">The message type.</typeparam>
	/// <param name="msg">The message received.</param>
	public delegate void Listener<T>(T msg);
}
