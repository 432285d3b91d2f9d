using System.Xml.Serialization;

/// <summary>
/// Player data saved in playerData.xml: total score, game version, and per episode the last
/// finished level and how often each level was finished.
/// </summary>
namespace PlayerDataNS
{
	[XmlRoot("playerData")]
	public class playerData
	{
		public int score;
		public string version;
		[XmlElement("episode")]
		public episode_T[] episode;
	}

	public class episode_T
	{
		public int lastFinishedLevelId;
		[XmlElement("level")]
		public level_T[] level;
	}

	public class level_T
	{
		public int nbTimeFinished;
	}
}
