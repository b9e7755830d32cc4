/// <summary>
/// Maps each listed biome to its boss quest name for QuestServer.SelectBossQuest. Any other biome,
/// NONE included, yields QuestName.NONE.
/// </summary>
public static class QuestHelper
{
	public static QuestName GetBossQuest(BiomeName biome)
	{
		switch(biome)
		{
			case BiomeName.NightForest: return QuestName.NF_Chuchunia;
			case BiomeName.WinterForest: return QuestName.WF_Crow;
			case BiomeName.GreenForest: return QuestName.GF_Bear;
			case BiomeName.Steppe: return QuestName.ST_Tornado;
			case BiomeName.RockyMountains: return QuestName.RM_Eye;
			case BiomeName.KeleCity: return QuestName.KC_Giant;
			case BiomeName.DustyDesert: return QuestName.DD_TitansClash;
			case BiomeName.Swamp: return QuestName.SW_Lovers;
			case BiomeName.Final: return QuestName.FB_Crow;
			default: return QuestName.NONE;
		}
	}
}
