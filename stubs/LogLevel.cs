// Stand-in for the event models library's log levels, as the event hub handler takes them.
namespace Zalrevel.Events.Models.Enums
{
	public enum LogLevel
	{
		INFO,
		ERROR
	}
}
