using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon.Chat;
using ExitGames.Client.Photon;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OnlineController : Photon.PunBehaviour, IChatClientListener{

    //Chat string
    public InputField InputFieldChat;
    public Text StateText;
    public GameObject textPref;

    [Space]
    public InputField worldInputFieldChat;
    public Text worldStateText;
    public GameObject worldChatButton, worldChatPanel;
    public Text unreadMessagesText;

    //photon string
    string[] ChannelsToJoinOnConnect;
    ChatClient chatClient;

    ScrollRect scrollRect;
    ScrollRect worldScrollRect;


    public enum PUNEventCode
	{
		NEWDECK = 10,
		DISTRIBUTEFIRST7CARD = 11,
		SHOWFIRSTCARD = 12,
		SHOWCARD = 13,
		ASKFORCARD = 14,
		DISTRIBUTECARD = 15,

		SHUFFLECARD = 16,
		MOVE = 17, SKIP = 18, REVERSE = 19, DRAW2= 20, WILD = 21, WILDDRAW4 = 22, NEXT = 23, UNO = 24
	}

    private string UserName {get;set;}

    private static OnlineController instance;
	public static OnlineController Instance{
		get{
			// Looked up lazily. OnDestroy resets it, so the next access searches the scene again.
			return instance ?? (instance = FindObjectOfType<OnlineController>());
		}
	}

    void Start()
    {
        // Kept across scene loads so the Photon and chat callbacks keep arriving.
        DontDestroyOnLoad(gameObject);

        PhotonNetwork.autoJoinLobby = true;
        // The master client's scene loads are mirrored on all clients in the room.
        PhotonNetwork.automaticallySyncScene = true;

        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.CrcCheckEnabled = true;

            // Defaults to "Guest-" plus the device ID when no name has been saved.
            string playerName = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + GetUniqueID());
            UserName = playerName;
            PhotonNetwork.playerName = playerName;

            // A fake name replaces the saved name for this session, both locally and on the
            // network.
            if (GameManager.isFakeName) {
                playerName = names[UnityEngine.Random.Range(0, names.Length)];
                UserName = playerName;
                PhotonNetwork.playerName = playerName;
            }

            PhotonNetwork.ConnectUsingSettings(null);
            // Called right after ConnectUsingSettings in every connect path. Keep this order.
            PhotonHandler.StopFallbackSendAckThread();
        }

        scrollRect = StateText.transform.parent.parent.GetComponent<ScrollRect>();
        InputFieldChat.onEndEdit.AddListener(delegate (string s) {
            OnClickSend();
        });

        worldScrollRect = worldStateText.transform.parent.parent.GetComponent<ScrollRect>();
        worldInputFieldChat.onEndEdit.AddListener(delegate (string s) {
            OnWorldClickSend();
        });
    }

    void Update()
    {
        if (this.chatClient != null)
        {
            // Chat callbacks such as OnGetMessages are delivered from this call, on the main
            // thread.
            this.chatClient.Service(); // make sure to call this regularly! it limits effort internally, so calling often is ok!
        }
    }

    #region Quit/Diconnect

    void OnDestroy()
    {
        instance = null;
        if (this.chatClient != null)
        {
            this.chatClient.Disconnect();
        }
    }

    public void OnApplicationQuit()
    {
        if (this.chatClient != null)
        {
            this.chatClient.Disconnect();
        }
    }

    #endregion

    bool isDeselect = false;
    public void OnSelect(BaseEventData eventData){
        isDeselect = false;
    }

    public void OnDeSelect(BaseEventData eventData){
        isDeselect = true;
    }

    bool isWorldDeselect = false;
    public void OnWorldSelect(BaseEventData eventData) {
        isWorldDeselect = false;
    }

    public void OnWorldDeSelect(BaseEventData eventData) {
        isWorldDeselect = true;
    }

    public void ResetAvatarName(){

        if(GameManager.isFakeName){
            // The player's own property table is edited in place and then sent whole.
            Hashtable props = PhotonNetwork.player.CustomProperties;
            if (props.ContainsKey("AvatarIndex"))
			{
				// Fake-name players get a new random avatar and lose any image URL, so no real
				// picture is shown with a fake name.
				props["AvatarIndex"] = ResourcesManager.Instance.GetRandomAvatarIndex().ToString();
			}
			else
			{
				props.Add("AvatarIndex", ResourcesManager.Instance.GetRandomAvatarIndex().ToString());
			}

            if(props.ContainsKey("AvatarUrl")){
                props.Remove("AvatarUrl");
            }

			PhotonNetwork.player.SetCustomProperties(props, null, false);

            string playerName = names[UnityEngine.Random.Range(0, names.Length)];
            UserName = playerName;
            PhotonNetwork.playerName = playerName;
        }
        else{
            Hashtable props = PhotonNetwork.player.CustomProperties;
            // A non-negative currentAvatar means a built-in avatar. Otherwise the picture URL
            // built from the stored id is used.
            if(ResourcesManager.Instance.currentAvatar >= 0){
                if(props.ContainsKey("AvatarIndex")){
                    props["AvatarIndex"] = ResourcesManager.Instance.currentAvatar.ToString();
                }
                else{
                    props.Add("AvatarIndex", ResourcesManager.Instance.currentAvatar.ToString());
                }

                PhotonNetwork.player.SetCustomProperties(props, null, false);
            }
            else{
                if(!props.ContainsKey("AvatarUrl")){
                    props.Add("AvatarUrl", "https://graph.facebook.com/"+ PlayerPrefs.GetString(GameManager.PLAYERFBID, string.Empty)+"/picture");
                    PhotonNetwork.player.SetCustomProperties(props, null, false);
                }
            }

            string playerName = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + GetUniqueID());
            UserName = playerName;
            PhotonNetwork.playerName =playerName;
        }
    }

    #region Connect/Join/Create rooms

    public int currentMaxPlayer = 4;
    bool joinRandom = false;
    public void UnoJoinRandomRoom(){
        if(PhotonNetwork.connectedAndReady){
            if(GameManager.isFakeName){
                Hashtable props = new Hashtable();
                props.Add("fake", 1);

                PhotonNetwork.JoinRandomRoom(props, (byte)currentMaxPlayer);
            }
            else{
                PhotonNetwork.JoinRandomRoom(null, (byte)currentMaxPlayer);
            }


            joinRandom = false;
        }
        else{
            PhotonNetwork.CrcCheckEnabled = true;

            // The name is set before connecting so the new session uses it from the start.
            PhotonNetwork.playerName = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + GetUniqueID());
            if (GameManager.isFakeName) {
                PhotonNetwork.playerName = UserName = names[UnityEngine.Random.Range(0, names.Length)];
            }

            PhotonNetwork.ConnectUsingSettings(null);
            PhotonHandler.StopFallbackSendAckThread();
            joinRandom = true;
        }
    }

    bool joinRoom = false;
    string roomCode;

    public void UnoJoinRoom(string code){
        // The code is stored so OnConnectedToMaster can join it after a deferred connect.
        roomCode = code;

        if(PhotonNetwork.connectedAndReady){
            PhotonNetwork.JoinRoom(code);
            joinRoom = false;
        }
        else{
            PhotonNetwork.CrcCheckEnabled = true;

            PhotonNetwork.playerName = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + GetUniqueID());
            if (GameManager.isFakeName) {
                PhotonNetwork.playerName = UserName = names[UnityEngine.Random.Range(0, names.Length)];
            }

            PhotonNetwork.ConnectUsingSettings(null);
            PhotonHandler.StopFallbackSendAckThread();
            joinRoom = true;
        }
    }

    bool createRoom = false;
    public void UnoCreateRoom(){
        if(PhotonNetwork.connectedAndReady){
            // Random.Range with ints excludes the upper bound, so codes run from 1111 to 999999.
            // The "000000" format pads to six digits, e.g. 1111 becomes "001111".
            int code = UnityEngine.Random.Range(1111, 1000000);

            // Hidden rooms are not offered to random matchmaking, so friends can only enter by
            // code. PlayerTtl is in milliseconds.
            PhotonNetwork.CreateRoom(code.ToString("000000"), new RoomOptions() { MaxPlayers = (byte)currentMaxPlayer, IsVisible = false, PlayerTtl = 3 }, null);
            createRoom = false;
        }
        else{
            PhotonNetwork.CrcCheckEnabled = true;

            PhotonNetwork.playerName = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + GetUniqueID());
            if (GameManager.isFakeName) {
                PhotonNetwork.playerName = UserName = names[UnityEngine.Random.Range(0, names.Length)];
            }

            PhotonNetwork.ConnectUsingSettings(null);
            PhotonHandler.StopFallbackSendAckThread();
            createRoom = true;
        }
    }

    string[] names = {"Orville", "Mark", "Rhett", "Leopoldo", "Edwin", "Geoffrey", "Deandre", "Clyde", "Buford", "Lyndon", "Arden", "Gerry", "Mike", "Elwood", "Dick", "Francesco", "Warren", "Jesus", "Toby", "Teddy", "Erik", "Seymour", "Roderick", "Brant", "Alton", "Winston", "Owen", "Dino", "Paul", "Jamar", "Adrianne", "Antonietta", "Erline", "Albertine", "Sybil", "Anette", "Ingrid", "Marquita", "Kortney", "Ebonie", "Dori", "Trisha", "Danielle", "Fiona", "Coralee", "Renay", "Merlene", "Amberly", "Lorrine", "Sharilyn"};

    public void ShareToWorld(string code){
        string myTime = System.DateTime.UtcNow.ToString(System.String.Empty);
        string myName = PhotonNetwork.playerName;
        // This format is parsed in OnGetMessages. It needs exactly the T:, N: and C: fields, and
        // the sender's own copy is not shown.
        string myMsg = "UnoWithFriends-T:"+myTime+"-N:"+myName+"-C:"+code;

        SendChatMessage(myMsg, "UnoWithFriends");
    }

    #endregion

	public override void OnConnectedToMaster(){
        Hashtable props = PhotonNetwork.player.CustomProperties;
        if (GameManager.isFakeName) {
            if (props.ContainsKey("AvatarIndex")){
                props["AvatarIndex"] = ResourcesManager.Instance.GetRandomAvatarIndex().ToString();
            }
            else{
                props.Add("AvatarIndex", ResourcesManager.Instance.GetRandomAvatarIndex().ToString());
            }

            if (props.ContainsKey("AvatarUrl")){
                props.Remove("AvatarUrl");
            }
        }
        else {
            if (ResourcesManager.Instance.currentAvatar >= 0) {
                // Unlike the fake-name branch, existing avatar values are kept and only missing
                // ones are added.
                if (!props.ContainsKey("AvatarIndex")) {
                    props.Add("AvatarIndex", ResourcesManager.Instance.currentAvatar.ToString());
                }
            }
            else {
                if (!props.ContainsKey("AvatarUrl")) {
                    props.Add("AvatarUrl", "https://graph.facebook.com/" + PlayerPrefs.GetString(GameManager.PLAYERFBID, string.Empty) + "/picture");
                }
            }
        }

        if (props.ContainsKey("Achievement"))
		{
			// Stored progress is republished on every connect, defaulting to 1 when nothing is
			// saved.
			props["Achievement"] = PlayerPrefs.GetInt(GameManager.GAMEACHIE, 1);
		}
		else
		{
			props.Add("Achievement", PlayerPrefs.GetInt(GameManager.GAMEACHIE, 1));
        }

        if(props.ContainsKey("Stars"))
        {
            props["Stars"] = PlayerPrefs.GetInt(GameManager.GAMESTAR, 1);
        }
        else
        {
            props.Add("Stars", PlayerPrefs.GetInt(GameManager.GAMESTAR, 1));
        }

		PhotonNetwork.player.SetCustomProperties(props, null, false);

        // Only one pending request is served per connect, in the order random join, join by code,
        // create. Each flag is cleared once used.
        if (joinRandom){
            if (GameManager.isFakeName) {
                Hashtable expectedProps = new Hashtable();
                expectedProps.Add("fake", 1);

                PhotonNetwork.JoinRandomRoom(expectedProps, (byte)currentMaxPlayer);
            }
            else {
                PhotonNetwork.JoinRandomRoom(null, (byte)currentMaxPlayer);
            }

            joinRandom = false;
        }
        else if(joinRoom){
            PhotonNetwork.JoinRoom(roomCode);
            joinRoom = false;
        }
        else if(createRoom){
            int code = UnityEngine.Random.Range(1111, 1000000);
            PhotonNetwork.CreateRoom(code.ToString("000000"), new RoomOptions() { MaxPlayers = (byte)currentMaxPlayer, IsVisible = false, PlayerTtl = 3 }, null);
            createRoom = false;
        }

		// The chat connects only if it has no usable client yet.
		if (this.chatClient == null || !this.chatClient.CanChat)
        {
            Connect();
        }

        Debug.Log(PhotonNetwork.player.UserId);
    }

    #region Cant Connect & Join & Create room

    /// <summary>
    /// Rerunning the connect handler here means property setup, pending joins and chat connect
    /// happen whichever of the two callbacks fires.
    /// </summary>
    public override void OnJoinedLobby(){
        OnConnectedToMaster();
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause){
        if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE && !GameManager.Instance.gameOver)
        {
            MessagePopup.Instance.Show("Network Error!!", "Oops! Failed to connect server, please try again.", GameManager.Instance.Quit);
        }
    }

    /// <summary>
    /// For friend rooms a failed create is retried with a fresh random code, e.g. when the name is
    /// taken. There is no limit on retries.
    /// </summary>
    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg){
        if(GameManager.isFriendRoom){
            int code = UnityEngine.Random.Range(1111, 1000000);
            PhotonNetwork.CreateRoom(code.ToString("000000"), new RoomOptions() { MaxPlayers = (byte)currentMaxPlayer, IsVisible = false, PlayerTtl = 3 }, null);
        }
        else{
            MessagePopup.Instance.Show("Oops!!", "Something wrong, please try again.", GameManager.Instance.Quit);
        }
    }

    /// <summary>
    /// Random join found nothing, so a room is created with a server-assigned name. "fake" is
    /// listed as a lobby property so later JoinRandomRoom calls that expect "fake" = 1 can match
    /// this room.
    /// </summary>
    public override void OnPhotonRandomJoinFailed()
	{
        RoomOptions options = new RoomOptions();
        options.CustomRoomPropertiesForLobby = new string[]{"fake"};
        options.MaxPlayers = (byte)currentMaxPlayer;
        PhotonNetwork.CreateRoom(null, options, null);
	}

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
        MessagePopup.Instance.Show("Oops!!", "Something wrong, please try again.", GameManager.Instance.Quit);
	}

    public override void OnCreatedRoom(){
        if (SelectPlayerPopup.Instance.type == SelectPlayerPopup.CreateType.FRIEND){
            InfoPrivateRoomPopup.Instance.Show(PhotonNetwork.room.Name);
        }
    }

    public override void OnJoinedRoom(){
        if(!GameManager.isFriendRoom)
        {
            // Players without a fake name mark the matchmaking room with "fake" = 1. Fake-name
            // players only random-join rooms that carry this value.
            if (!GameManager.isFakeName) {
                Hashtable props = PhotonNetwork.room.CustomProperties;
                if (!props.ContainsKey("fake"))
                {
                    props.Add("fake", 1);
                    PhotonNetwork.room.SetCustomProperties(props, null, false);
                }
            }
        }

		// If chat is not ready, Connect is used; OnConnected then subscribes the room channel.
		if (this.chatClient == null || !this.chatClient.CanChat)
        {
            Connect();
        }
        else{
            // The room chat channel is named after the room. The array is kept so OnLeftRoom can
            // unsubscribe the same channel.
            this.ChannelsToJoinOnConnect = new string[] {PhotonNetwork.room.Name};
			this.chatClient.Subscribe(this.ChannelsToJoinOnConnect);
        }
    }

    public override void OnLeftRoom(){
        if(chatClient != null){
            chatClient.Unsubscribe(ChannelsToJoinOnConnect);

            // Removes all room chat lines so the next room starts empty.
            for (int i = StateText.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(StateText.transform.GetChild(i).gameObject);
            }
        }

        // Fake-name players get a fresh name and avatar for each new room.
        if (GameManager.isFakeName) {
            Hashtable props = PhotonNetwork.player.CustomProperties;
            if (props.ContainsKey("AvatarIndex")) {
                props["AvatarIndex"] = ResourcesManager.Instance.GetRandomAvatarIndex().ToString();
            }
            else {
                props.Add("AvatarIndex", ResourcesManager.Instance.GetRandomAvatarIndex().ToString());
            }

            if (props.ContainsKey("AvatarUrl")) {
                props.Remove("AvatarUrl");
            }

            PhotonNetwork.player.SetCustomProperties(props, null, false);

            string playerName = names[UnityEngine.Random.Range(0, names.Length)];
            UserName = playerName;
            PhotonNetwork.playerName = playerName;
        }
    }

	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer){
	}

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer){
    }

    #endregion

    #region Chat

    public void Connect(){
        // The previous client is disconnected first, so only one chat connection is ever serviced
        // in Update.
        if (this.chatClient != null) this.chatClient.Disconnect();
        this.chatClient = new ChatClient(this, ConnectionProtocol.Udp);
		this.chatClient.UseBackgroundWorkerForSending = true;
        // UserName is the chat user id. OnGetMessages compares senders against it to right-align
        // or hide own messages, so it must match the name used here.
        this.chatClient.Connect(PhotonNetwork.PhotonServerSettings.ChatAppID, "1.0", new AuthenticationValues(UserName));

        Debug.Log("Connecting as: " + UserName);
    }

    public void OnEnterSend()
    {
        if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter) || Input.GetButtonDown("Submit"))
        {
            SendChatMessage(this.InputFieldChat.text, PhotonNetwork.room.Name);
            this.InputFieldChat.text = string.Empty;
        }
    }

    public void OnClickSend(){

        if (this.InputFieldChat != null)
        {
            SendChatMessage(this.InputFieldChat.text, PhotonNetwork.room.Name);
            this.InputFieldChat.text = string.Empty;
        }
    }

    public void OnWorldClickSend() {

        if (this.worldInputFieldChat != null) {
            SendChatMessage(this.worldInputFieldChat.text, "UnoWithFriends");
            this.worldInputFieldChat.text = string.Empty;
        }
    }

    IEnumerator WaitForDeSelect()
    {
        // Waits one frame so a deselect event can set the flag first. The text is sent only if the
        // field is still selected.
        yield return null;
        if(isDeselect){
        }else{
            SendChatMessage(this.InputFieldChat.text, PhotonNetwork.room.Name);
            this.InputFieldChat.text = string.Empty;
        }
        isDeselect = false;
    }

    IEnumerator WaitForWorldDeSelect() {
        yield return null;
        if (isWorldDeselect) {
        }
        else {
            SendChatMessage(this.worldInputFieldChat.text, "UnoWithFriends");
            this.worldInputFieldChat.text = string.Empty;
        }
        isWorldDeselect = false;
    }

    private void SendChatMessage(string inputLine, string channelName)
    {
        if (string.IsNullOrEmpty(inputLine)){
            return;
        }
        if(string.IsNullOrEmpty(channelName)){
            return;
        }

        // "test" also sends TestLength bytes privately to the own user id. The text "test" is
        // still published below.
        if ("test".Equals(inputLine) && this.chatClient != null)
        {
            // The buffer is reallocated only when TestLength was changed, e.g. in the inspector.
            if (TestLength != this.testBytes.Length)
            {
                this.testBytes = new byte[TestLength];
            }

            this.chatClient.SendPrivateMessage(this.chatClient.AuthValues.UserId, this.testBytes, true);
        }
  
		if (this.chatClient != null && this.chatClient.CanChat)
		{
            if (GameManager.isAdmin){
                // Only admins get the prefix added. A non-admin message that already starts with
                // it is dropped, so it can never show as an Administrator line.
                inputLine = "Admin-VW5vQWRtaW5IZXJl-" + inputLine;
            }
            else if (inputLine.StartsWith("Admin-VW5vQWRtaW5IZXJl-")){
                return;
            }

            this.chatClient.PublishMessage(channelName, inputLine);    // you don't HAVE to send a msg to the currently subscribed channel.
		}
        else{
            MessagePopup.Instance.Show("Opps!!", "Connecting to server. Please try again!", null);
        }
    }

    public int TestLength = 2048;
    private byte[] testBytes = new byte[2048];

	public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message){
        if(level == DebugLevel.ERROR){
            // A send error here drops both ready flags and quits via the popup.
            if(message.Contains("Cannot send")){
                MessagePopup.Instance.Show("Network Error!!", "Oops! Failed to connect server, please try again.", GameManager.Instance.Quit);

                GameManager.Instance.gameReady = false;
                GameManager.Instance.serverReady = false;
            }
        }
    }

    public void OnConnected(){
		// The world channel is joined on every chat connect. The room channel is joined only when
		// already in a room; otherwise OnJoinedRoom subscribes it.
		this.chatClient.Subscribe(new string[] { "UnoWithFriends" } );

        if(PhotonNetwork.inRoom){
			this.ChannelsToJoinOnConnect = new string[] { PhotonNetwork.room.Name };
            if (this.ChannelsToJoinOnConnect != null && this.ChannelsToJoinOnConnect.Length > 0)
            {
                this.chatClient.Subscribe(this.ChannelsToJoinOnConnect);
            }
        }

        Debug.Log("Connected as: " + UserName);
    }

	public void OnDisconnected()
	{
	}

    public void OnChatStateChange(ChatState state)
    {
    }
	
	public void OnSubscribed(string[] channels, bool[] results)
	{
		foreach(string c in channels){
            if (c.Equals("UnoWithFriends"))
            {
                // Entries in the world panel are cleared on (re)subscription before new messages
                // arrive.
                for (int i = worldStateText.transform.childCount - 1; i >= 0; i--)
                {
                    Destroy(worldStateText.transform.GetChild(i).gameObject);
                }
            }
		}
		Debug.Log("OnSubscribed: " + string.Join(", ", channels));
	}

	public void OnUnsubscribed(string[] channels)
	{
	}

    [HideInInspector]
    public int unreadMessages;
    [HideInInspector]
    public int worldUnreadMessages;
    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        if(channelName.Equals("UnoWithFriends")){
            int skipped = 0;
            for (int i = 0; i < messages.Length; i++)
            {
                GameObject go = Instantiate(textPref);
                go.transform.SetParent(worldStateText.transform, false);
                Text text = go.GetComponent<Text>();

                string[] message = messages[i].ToString().Split('-');
                // Names may contain '-', so a split can yield more than four parts. The first two
                // and the last part are kept, and everything between is rejoined as the name.
                // Example: "UnoWithFriends-T:t-N:Ann-Lee-C:001234" splits into 5 parts and becomes
                // {"UnoWithFriends", "T:t", "N:Ann-Lee", "C:001234"}.
                if (message.Length > 4) message = new string[]{message[0], message[1], string.Join("-", message, 2, message.Length - 3), message[message.Length - 1]};
                if (message.Length == 4 && message[0] == "UnoWithFriends" && message[1].StartsWith("T:") && message[2].StartsWith("N:")){
                    if (message[3].StartsWith("R:")){
                        // Own announcements are not shown, and a known but unparsed tag is skipped
                        // too.
                        if (senders[i] != UserName)
                        {
                            text.text = message[1].Replace("T:", string.Empty) + "UTC: " + message[2].Replace("N:", string.Empty) + " is looking for a room with " + message[3].Replace("R:", string.Empty) + " players.";
                        }
                        else
                        {
                            Destroy(go);
                            skipped++;
                            continue;
                        }
                    }
                    else if (message[3].StartsWith("C:")){
                        if (senders[i] != UserName)
                        {
                            text.text = message[1].Replace("T:", string.Empty) + "UTC: " + message[2].Replace("N:", string.Empty) + " just created a room with code: " + message[3].Replace("C:", string.Empty) + ".";
                        }
                        else
                        {
                            Destroy(go);
                            skipped++;
                            continue;
                        }
                    }
                    else
                    {
                        Destroy(go);
                        skipped++;
                        continue;
                    }
                }
                else if(messages[i].ToString().StartsWith("Admin-VW5vQWRtaW5IZXJl-")){
                    text.text = "<color=aqua>Administrator: " + messages[i].ToString().Replace("Admin-VW5vQWRtaW5IZXJl-", string.Empty) + "</color>";
                }
                else if (senders[i] == UserName)
                {
                    text.text = messages[i].ToString();
                    text.alignment = TextAnchor.UpperRight;
                }
                else
                {
                    text.text = "<color=yellow>" + senders[i] + "</color>: " + messages[i].ToString();
                }
            }

            if(IsChatPanelShowing()){
                worldUnreadMessages = 0;

            }else{
                // Hidden entries (own announcements, unknown tags) are counted in skipped and do
                // not raise the unread badge.
                worldUnreadMessages += messages.Length - skipped;
            }

            SetUnreadMessages(worldUnreadMessages);
            worldScrollRect.ScrollToBottom();
        }else{
            for (int i = 0; i < messages.Length; i++)
            {
                GameObject go = Instantiate(textPref);
                go.transform.SetParent(StateText.transform, false);
                Text text = go.GetComponent<Text>();

                if(messages[i].ToString().StartsWith("Admin-VW5vQWRtaW5IZXJl-")){
                    text.text = "<color=aqua>Administrator: " + messages[i].ToString().Replace("Admin-VW5vQWRtaW5IZXJl-", string.Empty) + "</color>";
                }
                else if (senders[i] == UserName)
                {
                    text.text = messages[i].ToString();
                    text.alignment = TextAnchor.UpperRight;
                }
                else
                {
                    text.text = "<color=yellow>" + senders[i] + "</color>: " + messages[i].ToString();
                }
            }

            // Room chat unread state uses GameManager's panel, the world chat uses this class's
            // panel.
            if (GameManager.Instance.IsChatPanelShowing())
            {
                unreadMessages = 0;
            }
            else
            {
                unreadMessages += messages.Length;
            }

            GameManager.Instance.SetUnreadMessages(unreadMessages);
            scrollRect.ScrollToBottom();
        }
    }

    public void OnPrivateMessage(string sender, object message, string channelName)
    {
        byte[] msgBytes = message as byte[];
        if (msgBytes != null)
        {
            Debug.Log("Message with byte[].Length: " + msgBytes.Length);
        }
    }

	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
        Debug.LogWarning("status: " + string.Format("{0} is {1}. Msg:{2}", user, status, message));
	}

    bool chatMoving = false;
    IEnumerator ShowChat(){
        chatMoving = true;
        worldChatButton.SetActive(false);
        SetUnreadMessages(0);
        RectTransform rt = worldChatPanel.GetComponent<RectTransform>();
        float fVel = 0;

        // SmoothDamp only approaches the target, so the loop stops within 1 unit and snaps to 0.
        while (rt.anchoredPosition.x > 1f)
        {
            float val = Mathf.SmoothDamp(rt.anchoredPosition.x, 0, ref fVel, 0.2f);
            rt.anchoredPosition = new Vector2(val, rt.anchoredPosition.y);
            yield return new WaitForFixedUpdate();
        }
        rt.anchoredPosition = new Vector2(0, rt.anchoredPosition.y);
        chatMoving = false;
        worldUnreadMessages = 0;
    }

    IEnumerator HideChat()
    {
        float fVel = 0;
        chatMoving = true;
        RectTransform rt = worldChatPanel.GetComponent<RectTransform>();
        // Stops once within 1 unit of 600. The position is not snapped, so it may end just below
        // 600.
        while (rt.anchoredPosition.x < 599f)
        {
            float val = Mathf.SmoothDamp(rt.anchoredPosition.x, 600, ref fVel, 0.1f);
            rt.anchoredPosition = new Vector2(val, rt.anchoredPosition.y);
            yield return new WaitForFixedUpdate();
        }

        chatMoving = false;
        worldChatButton.SetActive(true);
        worldUnreadMessages = 0;
    }

    public bool IsChatPanelShowing(){
        // 550 lies between the open (0) and closed (600) positions, so the panel counts as showing
        // from partway into the slide.
        return worldChatPanel.GetComponent<RectTransform>().anchoredPosition.x < 550f;
    }

    public void OpenChat(){

        // Ignored while a slide runs, so show and hide coroutines never move the panel at the same
        // time.
        if (chatMoving)
        {
            return;
        }
        else
        {
            StartCoroutine(ShowChat());
            // Opening world chat also closes the panel managed by GameManager.
            StartCoroutine(GameManager.Instance.ForceCloseChat());
        }
    }

    public void CloseChat(){
        if (chatMoving)
        {
            return;
        }
        else
        {
            StartCoroutine(HideChat());
        }
    }

    public IEnumerator ForceCloseChat()
    {
        // Waits for any running slide to end, because CloseChat would otherwise be ignored.
        while(chatMoving){
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(HideChat());
    }

    public void SetUnreadMessages(int number){
        // Zero or a negative count hides the badge.
        if(number > 0)
		{
            unreadMessagesText.text = number.ToString();
            unreadMessagesText.transform.parent.gameObject.SetActive(true);
        }
		else
		{
			unreadMessagesText.text = string.Empty;
            unreadMessagesText.transform.parent.gameObject.SetActive(false);
        }
    }

    #endregion

    public static string GetUniqueID()
    {
        string key = "ID";
        // The epoch starts at 08:00 UTC, not midnight. Seconds since then are written in hex, e.g.
        // 1000000 seconds gives "F4240".
        DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        double timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;
        string uniqueID = string.Format("{0:X}", System.Convert.ToInt32(timestamp));

        // Once stored, the ID never changes, so every "Guest-" default name on this device uses
        // the same suffix.
        if (PlayerPrefs.HasKey(key))
        {
            uniqueID = PlayerPrefs.GetString(key);
        }
        else
        {
            PlayerPrefs.SetString(key, uniqueID);
            PlayerPrefs.Save();
        }

        return uniqueID;
    }
}

 
public static class ScrollRectExtensions{
    public static void ScrollToTop(this ScrollRect scrollRect){
        scrollRect.normalizedPosition = new Vector2(0, 1);
    }
 
    public static void ScrollToBottom(this ScrollRect scrollRect){
        // (0,0) is the bottom-left of the content, so this also resets the horizontal position.
        scrollRect.normalizedPosition = new Vector2(0, 0);
    }
 
    public static void ScrollToLeft(this ScrollRect scrollRect){
        scrollRect.normalizedPosition = new Vector2(0, 0);
    }
 
    public static void ScrollToRight(this ScrollRect scrollRect){
        scrollRect.normalizedPosition = new Vector2(1, 0);
    }
}
