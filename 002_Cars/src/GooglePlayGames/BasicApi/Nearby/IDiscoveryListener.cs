namespace GooglePlayGames.BasicApi.Nearby
{

    /// <summary>
    /// Interface to a discovery listener. Callbacks from the <see cref="INearbyConnectionClient"/> will
    /// be delivered to an implementation of this interface.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>Called when an endpoint is discovered.</summary>
        /// <param name="discoveredEndpoint">Discovered endpoint details that are needed to
        /// connect to it.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>Called when a connection to an endpoint is lost.</summary>
        /// <param name="lostEndpointId">The identifier of the endpoint that has been lost.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
