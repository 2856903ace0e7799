namespace randDemoConstrants
{
	/// <summary>
	/// SoundManager's source indexes: 0 for one-shot effects, 4 the looping level music, 5 the chef's talk.
	/// </summary>
	public static class AudSrcType
	{
		public const int AudSrc = 0;
		public const int CrocChatSrc = 4;
		public const int IslandChatSrc = 5;
	}
}
