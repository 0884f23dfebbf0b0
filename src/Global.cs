/// <summary>
/// The state that the screens share. Every field starts at 0 or null, which the scripts take as
/// unset.
/// </summary>
public static class Global {
	public static int MONEY;
	public static int GOLD;
	public static int GOLD_PURCHAISING;
	public static int LANGUAGE;
	public static int SFX;
	public static int Ads;
	public static int Vibration;
	public static int blood;
	public static int GunSpeed;
	public static int Graphics;
	public static int FishCnt;
	public static int GameType;
	public static int lic2;
	public static int lic3;
	public static int lic4;
	public static float FPS;
	public static float KilledEnemyCost;
	public static string KilledEnemy;
}
