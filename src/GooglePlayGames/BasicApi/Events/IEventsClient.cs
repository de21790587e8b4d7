/*
 * Events contract: both fetches answer through callbacks with a ResponseStatus, while increments
 * take an unsigned step count and return nothing.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEventsClient
	{
		void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

		void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
