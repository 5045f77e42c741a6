/*
 * Wraps one Photon LoadBalancingClient in static state so the game can connect, find or create a
 * room, and exchange events with other players. The static constructor wires the client's event,
 * operation-response and state-change handlers. Each handler copies its results into the public
 * properties (PlayerNo, IsHost, RoomName, State and the last-event fields) and then forwards the
 * message to the optional Callback. Connect runs first; after that, JoinRandomRoom, JoinRoom or
 * CreateRoom put the client in a room, and SendData raises events there. The client only does work
 * while the game keeps calling Update or UpdateOutgoingCommands, which pump it on every second
 * call.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;

namespace SyteVik
{
  public static class CNMultiPlayer
  {
    #region - Variables -

    #region Privates

    /// <summary>
    /// Receiver for forwarded client messages; while it is null, events still update the static
    /// properties but go nowhere else.
    /// </summary>
    private static IMultiPlayerCallback PCallback = null;
    /// <summary>
    /// Returned by Players while the client is in no room, so callers get this dictionary instead
    /// of dereferencing a null room.
    /// </summary>
    private static Dictionary<int, Player> PPlayers = new Dictionary<int, Player>();

    private static LoadBalancingClient MyClient = null;
    /// <summary>
    /// Call counter shared by Update and UpdateOutgoingCommands; it makes both do their work only
    /// on every second call.
    /// </summary>
    private static int MyShoudlUpdateClient = 0;

    #endregion

    #region Publics

    public static string AppId { get; set; }
    public static string AppVersion { get; set; }
    public static byte MaxPlayers { get; set; }
    public static string MessageSeparator { get; set; }
    public static string UserName { get; set; }
    public static string RoomName { get; set; }
    /// <summary>
    /// Mirrors the client's state; Connect sets it ahead of the client, and MyClient_StateChanged
    /// overwrites it on each transition.
    /// </summary>
    public static ClientState State { get; set; }

    public static IMultiPlayerCallback Callback
    {
      get { return PCallback; }
      set { PCallback = value; }
    }
    public static Dictionary<int, Player> Players
    {
      // Inside a room this is the room's live map from actor number to player.
      get { return MyClient.CurrentRoom == null ? PPlayers : MyClient.CurrentRoom.Players; }
    }
    public static void SetCurrentRoomOpen(bool open)
    {
      // Needs a current room; with none, CurrentRoom is null and this throws.
      MyClient.CurrentRoom.IsOpen = open;
    }

    /// <summary>
    /// Local actor number in the room; Connect sets it to -1 until the Joined state fills it in.
    /// </summary>
    public static int PlayerNo { get; set; }
    public static bool IsHost { get; set; }

    /// <summary>
    /// The three LastEvent values come from the most recent event; the player number and data keep
    /// their old values when a later event lacks that parameter.
    /// </summary>
    public static int LastEventPlayerNo { get; set; }
    public static byte LastEventCode { get; set; }
    public static Hashtable LastEventData { get; set; }

    #endregion

    #endregion

    #region - Constructor -

    static CNMultiPlayer()
    {
      RoomName = string.Empty;

      AppId = "YOUR_PHOTON_APP_ID";
      AppVersion = "1.0.1";
      MaxPlayers = 4;
      MessageSeparator = "%*";

      // Handlers are subscribed once here, so they last for the whole process and serve every
      // connection.
      MyClient = new LoadBalancingClient();
      MyClient.EventReceived += MyClient_EventReceived;
      MyClient.OpResponseReceived += MyClient_OpResponseReceived;
      MyClient.StateChanged += MyClient_StateChanged;

      State = ClientState.Disconnected;
    }

    #endregion

    #region - Connection Functions -

    public static void Connect(string roomName = null)
    {
      PlayerNo = -1;
      IsHost = false;

      // Without a name, a fresh GUID string is used; RoomName only matters when CreateRoom makes
      // an invisible room, and it is replaced by the actual room name on joining.
      RoomName = roomName == null ? Guid.NewGuid().ToString() : roomName;
      AppSettings appSettings = new AppSettings();
      appSettings.AppIdRealtime = AppId;
      appSettings.AppVersion = AppVersion;
      appSettings.UseNameServer = true;
      appSettings.Protocol = ConnectionProtocol.Udp;
      MyClient.NickName = UserName;
      MyClient.ConnectUsingSettings(appSettings);

      // Set at once so callers see progress before the client reports its first state change.
      State = ClientState.ConnectingToNameServer;
    }
    public static void Disconnect()
    {
      MyClient.Disconnect();
    }

    #endregion

    #region - Update Functions -

    public static void Update()
    {
      // Example: the first call raises the counter to 1 and returns; the second reaches 2, runs
      // Service and resets to 0. UpdateOutgoingCommands bumps the same counter, so mixing the two
      // still gives one unit of work per two calls in total.
      ++MyShoudlUpdateClient;

      if (MyShoudlUpdateClient < 2)
        return;

      // Service dispatches incoming messages, which runs the handlers below on this thread, and
      // also sends queued commands.
      MyClient.Service();

      MyShoudlUpdateClient = 0;
    }
    public static void UpdateOutgoingCommands()
    {
      ++MyShoudlUpdateClient;

      if (MyShoudlUpdateClient < 2)
        return;

      // Only flushes outgoing commands; incoming messages wait until Update runs Service.
      if (MyClient != null)
        MyClient.LoadBalancingPeer.SendOutgoingCommands();

      MyShoudlUpdateClient = 0;
    }

    #endregion

    #region - Room Functions -

    public static void JoinRandomRoom()
    {
      OpJoinRandomRoomParams randomParams = new OpJoinRandomRoomParams();
      randomParams.TypedLobby = new TypedLobby();
      randomParams.ExpectedMaxPlayers = MaxPlayers;

      Hashtable expectedRoomProperties = new Hashtable();
      // These filters must match the properties CreateRoom stores and lists for the lobby, or no
      // room is found. Campaign games also match on campaign type and the last level and section,
      // so players only meet at the same point; other game types match on game type alone.
      expectedRoomProperties.Add("GT", (int)General.GameType);
      if (General.GameType == GameType.Main)
      {
        expectedRoomProperties.Add("CT", (int)Settings.CampaignType);
        expectedRoomProperties.Add("LN", Settings.LastLevelNo);
        expectedRoomProperties.Add("SN", Settings.LastSectionNo);
      }
      randomParams.ExpectedCustomRoomProperties = expectedRoomProperties;

      // A NoRandomMatchFound reply is turned into CreateRoom by MyClient_OpResponseReceived.
      MyClient.OpJoinRandomRoom(randomParams);
    }
    public static void JoinRoom(string roomName)
    {
      EnterRoomParams param = new EnterRoomParams();
      param.RoomName = roomName;
      MyClient.OpJoinRoom(param);
    }
    public static void LeaveRoom()
    {
      // Passing false leaves the room outright instead of staying as an inactive player.
      MyClient.OpLeaveRoom(false);
    }

    public static void CreateRoom(bool isVisible = true)
    {
      RoomOptions options = new RoomOptions();
      options.MaxPlayers = MaxPlayers;
      options.IsVisible = isVisible;

      Hashtable customRoomProperties = new Hashtable();
      customRoomProperties.Add("GT", (int)General.GameType);
      if (General.GameType == GameType.Main)
      {
        customRoomProperties.Add("CT", (int)Settings.CampaignType);
        customRoomProperties.Add("LN", Settings.LastLevelNo);
        customRoomProperties.Add("SN", Settings.LastSectionNo);
      }
      options.CustomRoomProperties = customRoomProperties;

      // Matchmaking can only filter on properties listed for the lobby, so this list must cover
      // every key JoinRandomRoom sends.
      if (General.GameType == GameType.Main)
        options.CustomRoomPropertiesForLobby = new string[] { "GT", "CT", "LN", "SN" };
      else
        options.CustomRoomPropertiesForLobby = new string[] { "GT" };

      EnterRoomParams param = new EnterRoomParams();
      param.RoomOptions = options;
      // Visible rooms get their name from the server; an invisible room uses RoomName so others
      // can enter it with JoinRoom and that name.
      if (!isVisible)
        param.RoomName = RoomName;

      MyClient.OpCreateRoom(param);
    }

    #endregion

    #region - Data Functions -

    public static void SendData(bool reliable, Hashtable data, byte eventCode, bool sendAll = false)
    {
      RaiseEventOptions options = new RaiseEventOptions();
      // Others excludes the sender; sendAll also delivers the event back to this client.
      options.Receivers = sendAll ? ReceiverGroup.All : ReceiverGroup.Others;
      // Events are not cached, so players who join later never receive earlier ones.
      options.CachingOption = EventCaching.DoNotCache;

      MyClient.OpRaiseEvent(eventCode, data, options, reliable ? SendOptions.SendReliable : SendOptions.SendUnreliable);
    }

    #endregion

    #region - MyClient Functions -

    private static void MyClient_EventReceived(EventData obj)
    {
      // Parameter 254, when present, supplies LastEventPlayerNo, and parameter 245 supplies the
      // Hashtable payload.
      if (obj.Parameters.ContainsKey(254))
        LastEventPlayerNo = (int)obj.Parameters[254];

      LastEventCode = obj.Code;
      if (obj.Parameters.ContainsKey(245))
        LastEventData = (Hashtable)obj.Parameters[245];

      // For event code 254, host status is recomputed from the room's master client, so IsHost
      // follows any change of master.
      if (obj.Code == 254)
        IsHost = MyClient.CurrentRoom.MasterClientId == PlayerNo;

      // Runs after the static fields are updated, so the callback can read the fresh values.
      if (PCallback != null)
        PCallback.OnMultiPlayerEvent(obj);
    }
    private static void MyClient_OpResponseReceived(OperationResponse obj)
    {
      // A failed random join becomes a new visible room with the same properties, so the player
      // still ends up in a room, as its creator.
      if (obj.OperationCode == OperationCode.JoinRandomRoom && obj.ReturnCode == ErrorCode.NoRandomMatchFound)
        CreateRoom();

      if (PCallback != null)
        PCallback.OnMultiPlayerOpResponse(obj);
    }
    private static void MyClient_StateChanged(ClientState oldState, ClientState newState)
    {
      State = newState;

      switch (newState)
      {
        case ClientState.Joined:
          {
            // LocalPlayer and CurrentRoom are valid once the state is Joined, so the actor number,
            // host flag and final room name are captured here.
            PlayerNo = MyClient.LocalPlayer.ActorNumber;
            IsHost = MyClient.CurrentRoom.MasterClientId == PlayerNo;
            RoomName = MyClient.CurrentRoom.Name;
            break;
          }
        case ClientState.Leaving:
          {
            break;
          }
      }

      if (PCallback != null)
        PCallback.OnMultiPlayerStateChange(oldState, newState);
    }

    #endregion

    /// <summary>
    /// Aliases of CNMultiPlayerData keys. Several share a value: ItemIdCounter,
    /// ScrollPointItemDirection and ScrollPointItemIdCounter are all ItemId, and Data2 and
    /// ScrollPointIndex are both ItemNo. Two aliases from one group therefore land on the same key
    /// when written into one event Hashtable.
    /// </summary>
    public const byte CurrentScore = CNMultiPlayerData.CurrentScore;
    public const byte Data1 = CNMultiPlayerData.TargetPlayer;
    public const byte Data2 = CNMultiPlayerData.ItemNo;
    public const byte Data7 = CNMultiPlayerData.CliffJumpItem;
    public const byte DataAction = CNMultiPlayerData.MiniGameActionType;
    public const byte Energy = CNMultiPlayerData.Energy;
    public const byte ExtraEnemy = CNMultiPlayerData.ExtraEnemy;
    public const byte ItemEventKey = CNMultiPlayerData.ItemActionType;
    public const byte ItemEventMove = CNMultiPlayerData.ItemAction;
    public const byte ItemIdCounter = CNMultiPlayerData.ItemId;
    public const byte LevelEvent = CNMultiPlayerData.LevelAction;
    public const byte LifeCount = CNMultiPlayerData.CurrentLife;
    public const byte MeaninglessData = CNMultiPlayerData.Dummy;
    public const byte MiniGameEventRandomKey = CNMultiPlayerData.MiniGameAction;
    public const byte PlayerBurstsList = CNMultiPlayerData.PlayerBurstScrollPoints;
    public const byte ReadyForLevelData = CNMultiPlayerData.InGameReadySignal;
    public const byte ScrollPointCompleted = CNMultiPlayerData.ScrollPositionInPoint;
    public const byte ScrollPointEventCompleted = CNMultiPlayerData.ProcessScrollPosition;
    public const byte ScrollPointEventCreateItem = CNMultiPlayerData.CreateCollectible;
    public const byte ScrollPointIndex = CNMultiPlayerData.ItemNo;
    public const byte ScrollPointItemDirection = CNMultiPlayerData.ItemId;
    public const byte ScrollPointItemIdCounter = CNMultiPlayerData.ItemId;
    public const byte ScrollPointItemType = CNMultiPlayerData.CollectibleValue;
    public const byte ScrollPointLockedPosition = CNMultiPlayerData.ShowSmoke;
    public const byte ScrollPointMagicToolWaitTime = CNMultiPlayerData.Duration;
    public const byte ScrollPointScrollPositionX = CNMultiPlayerData.PositionX;
    public const byte ScrollPointScrollPositionY = CNMultiPlayerData.PositionY;
    public const byte ScrollPointWaitTime = CNMultiPlayerData.Delay;
    public const byte SpecialAttackLevel = 180;
    public const byte StartPlayingData = CNMultiPlayerData.InGameStartSignal;
    public const byte ThrowItemCount = CNMultiPlayerData.ThrowItemCount;
  }
}
