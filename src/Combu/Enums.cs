/*
 * Enumerations for contact kinds, mail lists, leaderboard intervals and scopes, and search
 * comparison operators.
 */
namespace Combu
{
	public enum eContactType{Friend,Request,Ignore};
	public enum eMailList{Received,Sent,Both};

	public enum eLeaderboardInterval{Total,Month,Week,Today}
	public enum eLeaderboardTimeScope	{None,Month}

	public enum eSearchOperator
	{
		Equals,
		Disequals,
		Like,
		Greater,
		GreaterOrEquals,
		Lower,
		LowerOrEquals
	}
}
