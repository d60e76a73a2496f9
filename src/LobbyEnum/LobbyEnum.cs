/*
 * Enumerations for lobby menus, quest kinds and reward kinds.
 */
namespace LobbyEnum
{
	public enum Menu
	{
		None,
		Setting,
		BusShop,
		CashShop,
		StageSelect,
		CourseSelect,
		Quest,
	};

	public enum QuestType
	{
		None = -1,
		Tutorial,
		MissionComplete,
		Passenger,
		Accient,
		DriveTime,
		BusCount,
		GainGold,
		AdVideo,
		/// <summary>
		/// Max equals the count of real quest kinds, eight, since None is -1.
		/// </summary>
		Max,
	};

	public enum RewardType
	{
		None = -1,
		Gold,
		Gem,
		Parts,
	}
}
