/*
 * Stores a player's upgrade levels alongside eleven-entry value tables, one per upgradeable stat;
 * the class is serializable so Unity can store and edit it as part of a component.
 */
using UnityEngine;


[System.Serializable]
public class PlayerAttribute
{
	/// <summary>
	/// Levels are plain ints with no bounds; when used as an index into these tables they must stay
	/// within 0 to 10.
	/// </summary>
	public int weaponsLevel;
	public int ArmorLevel;
	public int moveSpeedLevel;
	public int attackSpeedLevel;
	public int turretSpeedLevel;
	public int propsAdsorptionLevel;

	public float[] propsAdsorptionDis = new float[11]  {0,5,10,16,22,28,34,40,46,52,60};
	public float[] walkingSpeed = new float[]{ 21f, 23f, 25f, 27f, 29f, 31f, 34f, 37f, 42f, 46f, 50f };
	public float[] turretSpeed = new float[]{ 3.5f, 4f, 4.5f, 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 10f };
	//装甲防御百分比
	public float[] armorPercentage = new float[]{ 0, 0.025f, 0.05f, 0.075f, 0.1f,0.13f,0.16f,0.2f,0.23f,0.26f,0.3f };
	//武器攻击力百分比
	public float[] weaponsPercentage = new float[]{0, 0.05f, 0.1f, 0.15f, 0.2f,0.25f,0.3f,0.35f,0.4f,0.45f,0.5f};
	//攻击前后摇
	public float[] attackSpeed = new float[]{ 0.25f, 0.24f, 0.23f, 0.22f, 0.21f , 0.2f, 0.19f, 0.17f, 0.15f, 0.13f, 0.1f };
}
