/*
 * Holds the tag and name strings that scripts assign or compare against, so every script matching
 * the same kind of object uses one shared value. For example, Track and TrackDirection set their
 * own tags from here in Awake, and the wave and track scripts test colliders against guy.
 */
using UnityEngine;

public class Tags{
	public static readonly string slideWall = "Slide";
	public static readonly string enemy = "Enemy";
	public static readonly string glueWall = "Glue";
	public static readonly string guy = "Guy";
	public static readonly string rotateBox = "RotationBox";
	public static readonly string spiral = "Spiral";
	public static readonly string jumper = "Jumper";
	public static readonly string invisibleGround = "InvisibleGround";
	public static readonly string screw = "Screw";
	/// <summary>
	/// This is the four-letter text "null", not a null reference, so it matches only a tag that is
	/// literally that word.
	/// </summary>
	public static readonly string unsigned = "null";
	public static readonly string controler = "Controler";
	public static readonly string movingPlat = "MovingPlat";
	public static readonly string track = "Track";
	public static readonly string trackDirection = "TrackDirection";
	public static readonly string guiContinue = "guyContinue";
	public static readonly string guiPause = "guiPause";
	public static readonly string guiFailed = "guiFailed";	
	public static readonly string fade = "fade";
	public static readonly string exiter = "exiter";
	public static readonly string waveMove = "WaveMove";
	public static readonly string zoneGroup = "ZoneGroup";
	public static readonly string windowScrew = "WindowScrew";
	public static readonly string fadeOut = "fadeOut";
	public static readonly string publicity = "publicity";
	public static readonly string gameMusic = "gameMusic";
	public static readonly string shotDie = "GuyShotDie";
	public static readonly string zoneDriver = "ZoneDriver";
	public static readonly string guiTimeAtack = "TimeAtack";
	public static readonly string climbTop = "climbTop";
	
}
