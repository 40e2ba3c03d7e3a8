/// <summary>
/// Counters for one mob within a mission: its base score value and type, plus spawn and kill counts
/// that AddSpawnCount and AddKillCount raise one at a time.
/// </summary>
public class MobStat
{	
	public string name;
	public int baseScoreValue;
	public int spawnCount;
	public int killCount;
	
	public Destructible.MobType mobType;
	
	public MobStat(string name, int baseScoreValue) {
		this.name = name;	
		this.baseScoreValue = baseScoreValue;
	}
	
	public MobStat(string name, int spawnCount, int killCount, int baseScoreValue) {
		this.name = name;	
		this.spawnCount = spawnCount;
		this.killCount = killCount;
		this.baseScoreValue = baseScoreValue;
	}
	
	public void AddSpawnCount() {
		this.spawnCount++;
	}
	
	public void AddKillCount() {
		this.killCount++;
	}
}
