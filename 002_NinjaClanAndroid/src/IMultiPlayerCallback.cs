using ExitGames.Client.Photon;
using Photon.Realtime;

namespace SyteVik
{
  /// <summary>
  /// What CNMultiPlayer hands on from the Photon client to the running scene.
  /// </summary>
  public interface IMultiPlayerCallback
  {
    void OnMultiPlayerEvent(EventData e);
    void OnMultiPlayerOpResponse(OperationResponse e);
    void OnMultiPlayerStateChange(ClientState oldState, ClientState newState);
  }
}
