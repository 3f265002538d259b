/*
 * Ways a calendar event can recur, from none up to yearly.
 */
namespace Light_Calendar
{
	public enum RepeatType
	{
		None,
		Daily,
		Weekly,
		Monthly,
		Yearly
	}
}
