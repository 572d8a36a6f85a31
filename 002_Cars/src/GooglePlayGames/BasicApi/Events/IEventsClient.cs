namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Client for Play Games events. IncrementEvent takes an unsigned step count, so a negative
    /// step cannot be passed. Fetch results arrive through callbacks with a ResponseStatus, read
    /// from cache or network as the DataSource argument selects.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Increments the event by the specified stepsToIncrement.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);

        /// <summary>
        /// Asynchronously fetches all events for the player.
        /// </summary>
        /// <param name="source">Where to fetch the data from.</param>
        /// <param name="callback">The callback to invoke when the
        /// events are loaded.</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the event.
        /// </summary>
        /// <param name="source">Where to obtain the data from.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">The callback to call once it is loaded.</param>
        void FetchEvent(DataSource source, String eventId,
            Action<ResponseStatus, IEvent> callback);
    }
}
