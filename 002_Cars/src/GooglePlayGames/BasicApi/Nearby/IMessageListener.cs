namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface to a messsage listener. Callbacks from the <see cref="INearbyConnectionClient"/> will
    /// be delivered to an implementation of this interface.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>Called when an payload message is received.</summary>
        /// <param name="remoteEndpointId">Endpoint id of person sending message.</param>
        /// <param name="data">Data sent as bytes.</param>
        /// <param name="isReliableMessage">Whether or not the message was sent reliably.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>Called when a remote endpoint disconnects.</summary>
        /// <param name="remoteEndpointId">Endpoint id of person who disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
