//Tipos que comparte todo el juego
public enum eScene
{
	mainmenu,
	skaterselection,
	tableselection,
	store,
	configuration,
	ingame,
	gameover,
	tutorial
}

public enum eInputMode
{
	/// <summary>
	/// The numbers are fixed explicitly, so the two modes keep their values 0 and 1.
	/// </summary>
	buttons = 0,
	gestures = 1
}

public enum eSkaterType
{
	skater0,
	skater1,
	skater2,
	skater3,
	skater4,
	skater5,
	skater6,
	/// <summary>
	/// The eighth value; Prefabs builds a skater for it, but the store sells only the first seven.
	/// </summary>
	skaterBlocked
}

public enum eSkateboardType
{
	skate0,
	skate1,
	skate2,
	skate3,
	skate4,
	skate5,
	skate6,
	skate7,
	skate8,
	skate9,
	skate10,
	skate11,
	skate12,
	skate13,
	skate14,
	skate15,
	skate16,
	skate17,
	skateboardBlocked,
	/// <summary>
	/// Prefabs and Scenes treat this value and every one after it as a hoverboard.
	/// </summary>
	Hoverboard0,
	Hoverboard1,
	Hoverboard2,
	Hoverboard3,
	Hoverboard4,
	Hoverboard5
}

public enum eBoardType
{
	skateboard,
	hoverboard
}

//Ejes del control del skater
public struct sAxis
{
	public float x;
	public float y;
}
