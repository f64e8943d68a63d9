using System;
using System.Collections.Generic;

namespace Engine.Network
{
	/// <summary>
	/// Manages the distribution of network messages.
	/// </summary>
	public class RxNetMessageDistributor
	{
		// ******************************************************************************************
		// ATTRIBUTES
		// 

		#region Attributes
		private readonly Dictionary<ushort, Listener<RxNetMessageBase>> m_listeners = new Dictionary<ushort, Listener<RxNetMessageBase>>();

		/// <summary>
		/// Maps the caller's typed delegate to the wrapper actually stored in m_listeners. The
		/// wrapper is a new delegate the caller never sees, so removal has to go through this map.
		/// </summary>
		private readonly Dictionary<Delegate, GenericListenerInfo> m_genericListeners = new Dictionary<Delegate, GenericListenerInfo>();
		private class GenericListenerInfo
		{
			public readonly Listener<RxNetMessageBase> m_wrapper;
			public readonly ushort m_id;

			public GenericListenerInfo(Listener<RxNetMessageBase> wrapper, ushort id)
			{
			   m_wrapper = wrapper;
			   m_id = id;
			}
		}
		#endregion

		// ******************************************************************************************
		// CONSTRUCTORS
		// 

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Engine.Network.RxNetMessageDistributor"/> class.
		/// </summary>
		public RxNetMessageDistributor()
		{
		}
		#endregion

		// ******************************************************************************************
		// Public Static Methods
		// 
		#region Public Static Methods

		/// <summary>
		/// Gets the message ID associated with the specified message type.
		/// </summary>
		/// <param name="messageType">The message type.</param>
		/// <param name="messageId">The message ID.</param>
		/// <returns>True if a message ID is found.</returns>
		public static bool ExtractMessageIDFromType(Type messageType, out ushort messageId)
		{

			bool fSuccess;
			// Needs a public field named messageId. GetRawConstantValue works only on a const
			// field, and the unboxing cast works only if that constant is declared ushort.
			System.Reflection.FieldInfo fieldInfo = messageType.GetField("messageId");
			fSuccess = fieldInfo != null;
			messageId = fSuccess ? (ushort)fieldInfo.GetRawConstantValue() : (ushort)0;
			return fSuccess;
		}

		/// <summary>
		/// Gets the message type associated with the specified message ID.
		/// </summary>
		/// <param name="messageId">The message ID.</param>
		/// <param name="messageType">The message type.</param>
		/// <returns>True if a message type is found.</returns>
		public static bool ExtractTypeFromID(ushort messageId, out Type messageType)
		{
			messageType = RxNetMessageBase.GetMessageType(messageId);
			return messageType != null;

		}
		#endregion

		// ******************************************************************************************
		// Public Methods
		// 
		#region Public Methods

		/// <summary>
		/// Adds a listener which will receive the specified message type.
		/// </summary>
		/// <param name="msgId">The message id to listen for.</param>
		/// <param name="listener">The method to execute on message arrival.</param>
		/// <returns>The listener which was passed in.</returns>
		public Listener<RxNetMessageBase> AddListener(ushort msgId, Listener<RxNetMessageBase> listener)
		{
			Listener<RxNetMessageBase> listeners;

			if (m_listeners.TryGetValue(msgId, out listeners))
			{
				// This is a multicast combine: listeners run in the order added, and adding the
				// same delegate twice makes it run twice.
				listeners += listener;
				m_listeners[msgId] = listeners;
			}
			else
			{
				m_listeners.Add(msgId, listener);
			}

			return listener;
		}

		public void DebugPreemptListener(Delegate existingListener, Listener<RxNetMessageBase> preemptListener)
		{
			// Throws KeyNotFoundException unless existingListener was registered through the
			// generic AddListener.
			GenericListenerInfo info = m_genericListeners[existingListener];

			ushort tId = info.m_id;
			Listener<RxNetMessageBase> tlistener = info.m_wrapper;
			Listener<RxNetMessageBase> wrapper =
				msg =>
				{
					preemptListener(msg);
					// DynamicInvoke goes through reflection and wraps listener exceptions in
					// TargetInvocationException.
					existingListener.DynamicInvoke(msg);
				};

			// The old wrapper is removed before the new one is added, so the original listener
			// runs once per message, after preemptListener.
			RemoveListener(tId, tlistener);
			GenericListenerInfo newInfo = new GenericListenerInfo(wrapper,tId);
			m_genericListeners[existingListener] = newInfo;
			AddListener(tId, wrapper);
		}

		/// <summary>
		/// Registers a listener using a member function which extracts the required logic for de/serialization.  
		/// This closure can be tracked and removed using the identical function pointer.
		/// </summary>
		/// TMsg is constrained to RxNetMessageBase because it's what FromBinary() is constrained to.  
		/// It's unavoidable though, because we need to identify TMsg as a type to get access to the message ID, 
		/// which is a static member constant in its declared context.
		/// <typeparam name="TMsg">The message type to listen for.</typeparam>
		/// <param name="listener">The method to execute on message arrival.</param>
		/// <returns>The listener which was passed in, or null if the message type has no message ID.</returns>
		public Listener<TMsg> AddListener<TMsg>(Listener<TMsg> listener) where TMsg : RxNetMessageBase, new()
		{
			ushort msgId;
			if (ExtractMessageIDFromType(typeof(TMsg), out msgId))
			{
				Listener<RxNetMessageBase> wrapper =
					delegate (RxNetMessageBase msg)
					{
						// The cast throws if a message of another type arrives under the same id.
						listener((TMsg)msg);
					};

				// Delegates compare equal by target and method, so registering the same method on
				// the same object again throws even when a fresh delegate instance is passed.
				if (!m_genericListeners.ContainsKey(listener))
				{
					m_genericListeners.Add(listener, new GenericListenerInfo(wrapper, msgId));
				}
				else
				{
					throw new ArgumentException("The specified listener for '" + ((typeof(TMsg))) + "' is already registered.");
				}
				AddListener(msgId, wrapper);
			}
			else
			{
				listener = null;
			}
			return listener;
		}

		/// <summary>
		/// Removes the specified listener.
		/// </summary>
		/// <param name="msgId">The message id the listener is listening on.</param>
		/// <param name="listener">The method to execute.</param>
		public void RemoveListener(ushort msgId, Listener<RxNetMessageBase> listener)
		{
			Listener<RxNetMessageBase> listeners;
			if (m_listeners.TryGetValue(msgId, out listeners))
			{
				// Delegate removal drops the last matching entry. When none remain, the id is
				// removed, so Distribute reports that message as unhandled.
				listeners -= listener;
				if (listeners != null)
				{
					m_listeners[msgId] = listeners;
				}
				else
				{
					m_listeners.Remove(msgId);
				}
			}
		}

		/// <summary>
		/// Deregisters the listener using the same function pointer references as that used to
		/// register.
		/// </summary>
		/// <param name="listener">The listener which was registered.</param>
		public void RemoveListener(Delegate listener)
		{
			GenericListenerInfo info;
			if (m_genericListeners.TryGetValue(listener, out info))
			{
				RemoveListener(info.m_id, info.m_wrapper);
				m_genericListeners.Remove(listener);
			}
			else
			{
				RxLog.Error("Tried to remove unregistered listener: " + listener);
			}
		}
		
		public void RemoveListener<TMsg>(Listener<TMsg> listener) where TMsg : RxNetMessageBase, new()
		{
			// The cast routes the call to the Delegate overload; without it the call would bind to
			// this generic method again.
			RemoveListener(listener as Delegate);
		}

		/// <summary>
		/// Clears all listeners causing all messages to be unhandled.
		/// </summary>
		public void ClearListeners()
		{
			m_listeners.Clear();
			// Both maps are cleared together so no record points at a wrapper that is gone.
			m_genericListeners.Clear();
		}

		/// <summary>
		/// Distributes the specified message by executing all listeners waiting.
		/// </summary>
		/// <param name="msg">The message to distribute.</param>
		public void Distribute(RxNetMessageBase msg)
		{

			// If we have any listeners...
			Listener<RxNetMessageBase> listeners;
			// The base Id throws, so only messages with an overridden Id can be distributed. An
			// exception from one listener stops the listeners after it.
			if (m_listeners.TryGetValue(msg.Id, out listeners))
			{
				// Execute the listener list with the message!
				listeners(msg);
			}
			else
			{
				// Print out unhandled message type!
				RxLog.Warning("Unhandled message from server: " + msg.GetType().Name + "\n" + msg.ToString());
			}
		}
		#endregion
	}
}
