/*
 * Handler that receives a message paired with an Exception.
 */
using System;

namespace TinyMessenger
{
	public interface ISubscriberErrorHandler
	{
		void Handle(ITinyMessage message, Exception exception);
	}
}
