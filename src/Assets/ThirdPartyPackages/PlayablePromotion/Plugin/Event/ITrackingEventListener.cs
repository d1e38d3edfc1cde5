/*
 * Receives tracking events through one generic callback that accepts an argument of any type.
 */
namespace Percent.Event
{
	public interface ITrackingEventListener
	{
		void onTriggerTrackingEvent<T>(T arg);
	}
}
