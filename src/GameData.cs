using System.Xml.Serialization;

/// <summary>
/// Game data (Resources GameData/gameData): episodes of levels, each level either a fixed tree
/// string or random tree parameters.
/// </summary>
namespace GameDataNS
{
	[XmlRoot("gameData")]
	public class gameData
	{
		[XmlElement("episode")]
		public episode_T[] episode;
	}

	public class episode_T
	{
		[XmlElement("level")]
		public level_T[] level;
	}

	public class level_T
	{
		public fixedBalance_T fixedBalance;
		public randomBalance_T randomBalance;
		public int points;
		
		// Set by XmlSerializer when the points element is present.
		[XmlIgnore]
		public bool pointsSpecified;
	}

	public class fixedBalance_T
	{
		public string stringDesc;
	}

	public class randomBalance_T
	{
		public int topo;
		public int nbFreeWeights;
		public int nbFreeBalloons;
		public int nbFixedBalloons;
		public int maxMass;
	}
}
