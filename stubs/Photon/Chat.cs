// Stand-in for Photon Chat (ExitGames.Client.Photon.Chat): clients of a chat server held in this process.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
	public enum ChatState
	{
		Uninitialized,
		ConnectingToNameServer,
		ConnectedToFrontEnd,
		Disconnected
	}

	public class AuthenticationValues
	{
		public string UserId { get; set; }

		public AuthenticationValues()
		{
		}

		public AuthenticationValues(string userId)
		{
			UserId = userId;
		}
	}

	public interface IChatClientListener
	{
		void OnDisconnected();
		void OnConnected();
		void OnChatStateChange(ChatState state);
		void OnGetMessages(string channelName, string[] senders, object[] messages);
		void OnPrivateMessage(string sender, object message, string channelName);
		void OnSubscribed(string[] channels, bool[] results);
		void OnUnsubscribed(string[] channels);
	}

	/// <summary>
	/// Answers (connected, subscribed, messages) reach the listener on the next Service() call.
	/// The server delivers a published message to every connected client subscribed to the channel.
	/// </summary>
	public class ChatClient
	{
		internal static readonly List<ChatClient> connectedClients = new List<ChatClient>();

		readonly IChatClientListener listener;
		readonly List<Action> incoming = new List<Action>();
		readonly HashSet<string> subscribed = new HashSet<string>();

		public bool UseBackgroundWorkerForSending { get; set; }
		public AuthenticationValues AuthValues { get; set; }
		public ChatState State { get; private set; }

		public bool CanChat
		{
			get { return State == ChatState.ConnectedToFrontEnd; }
		}

		public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
		{
			this.listener = listener;
			State = ChatState.Uninitialized;
		}

		public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
		{
			AuthValues = authValues ?? new AuthenticationValues();
			SetState(ChatState.ConnectingToNameServer);
			// Unlike Photon Chat, which goes through the name server and can fail, this stub
			// ignores appId, appVersion and the protocol. It reaches ConnectedToFrontEnd on the
			// next Service call unless the state changed before then.
			incoming.Add(delegate
			{
				if (State != ChatState.ConnectingToNameServer)
				{
					return;
				}
				if (!connectedClients.Contains(this))
				{
					connectedClients.Add(this);
				}
				SetState(ChatState.ConnectedToFrontEnd);
				listener.OnConnected();
			});
			return true;
		}

		public void Service()
		{
			Action[] due = incoming.ToArray();
			incoming.Clear();
			foreach (Action answer in due)
			{
				answer();
			}
		}

		public void Disconnect()
		{
			if (State == ChatState.Disconnected || State == ChatState.Uninitialized)
			{
				return;
			}
			connectedClients.Remove(this);
			subscribed.Clear();
			SetState(ChatState.Disconnected);
			incoming.Add(listener.OnDisconnected);
		}

		public bool Subscribe(string[] channels)
		{
			return Subscribe(channels, 0);
		}

		/// <summary>
		/// messagesFromHistory is ignored here and every channel reports success, whereas Photon
		/// Chat can send past messages and report a failed channel.
		/// </summary>
		public bool Subscribe(string[] channels, int messagesFromHistory)
		{
			if (!CanChat || channels == null || channels.Length == 0)
			{
				return false;
			}
			string[] names = (string[])channels.Clone();
			subscribed.UnionWith(names);
			incoming.Add(() => listener.OnSubscribed(names, names.Select(n => true).ToArray()));
			return true;
		}

		public bool Unsubscribe(string[] channels)
		{
			if (!CanChat || channels == null || channels.Length == 0)
			{
				return false;
			}
			string[] names = (string[])channels.Clone();
			subscribed.ExceptWith(names);
			incoming.Add(() => listener.OnUnsubscribed(names));
			return true;
		}

		public bool PublishMessage(string channelName, object message)
		{
			if (!CanChat || string.IsNullOrEmpty(channelName))
			{
				return false;
			}
			Publish(channelName, AuthValues.UserId, message);
			return true;
		}

		/// <summary>
		/// encrypt is ignored by this stub.
		/// </summary>
		public bool SendPrivateMessage(string target, object message, bool encrypt)
		{
			if (!CanChat || string.IsNullOrEmpty(target))
			{
				return false;
			}
			string sender = AuthValues.UserId;
			string channelName = sender + ":" + target;
			foreach (ChatClient client in connectedClients.ToArray())
			{
				if (client == this || client.AuthValues.UserId == target)
				{
					client.incoming.Add(() => client.listener.OnPrivateMessage(sender, message, channelName));
				}
			}
			return true;
		}

		/// <summary>The server's delivery: every connected client subscribed to the channel gets it on its next Service().</summary>
		internal static void Publish(string channelName, string sender, object message)
		{
			foreach (ChatClient client in connectedClients.Where(c => c.subscribed.Contains(channelName)))
			{
				client.incoming.Add(() => client.listener.OnGetMessages(channelName, new[] { sender }, new[] { message }));
			}
		}

		void SetState(ChatState newState)
		{
			State = newState;
			listener.OnChatStateChange(newState);
		}
	}
}
