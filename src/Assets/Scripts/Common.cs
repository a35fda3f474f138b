using UnityEngine;

//Guarda variables que todo el juego comparte y son constantes
public class Common
{
	/// <summary>
	/// These are compile-time constants, so every assembly that reads them must be rebuilt after a
	/// change.
	/// </summary>
	public const string IDLeaderBoardScore = "LEADERBOARD_ID_PLACEHOLDER";
	
	public const string urlRate = "https://play.google.com/store/apps/details?id=com.example.streetskater2" ;
	public const string urlFull = "https://play.google.com/store/apps/details?id=com.example.streetskater2full" ;
	
	public const string shareString = "Hey! I'm playing Street Skater 3D 2. Get your skate and let those wheels roll!";
	
	
	//Constantes
	public const int cMinDesplazamiento = 50;
}
