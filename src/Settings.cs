using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The running level's shared state: the scene's references, the assets that scripts spawn from,
/// the level's values and the grid of blocked squares.
/// </summary>
public static class Settings {

	//---------Scene---------
	public static Transform playerOne;
	public static Transform musicTrans;
	public static Transform cinematicCamera;
	public static Transform mainCamera;
	public static Transform gui;
	public static Map initializedMap;
	public static UIController uic;
	public static Controller controller;

	//---------Assets---------
	public static AudioClip[] music;
	public static AudioClip[] sounds;
	public static AudioClip[] strikeSFX;
	public static AudioClip[] dieSFX;
	public static AudioClip[] hurtSFX;
	public static Transform[] prefabSounds;
	public static Transform[] characters;
	public static Transform[] bossCharacters;
	public static Transform[] enemyCharacters;
	public static Transform messageBox;
	public static TextAsset[] cameraAnimations;

	//---------Level---------
	public static int currentMap = 0;
	public static int currentCharacter = 0;
	public static int enemies = 0;
	public static bool kegLimit = false;
	public static ExplosionFire lastKeg;
	public static int score = 0;

	public static int startingHealth = 3;
	public static int startingFlare = 1;
	public static int startingKegs = 1;
	public static int startingSpeed = 0;

	//---------Grid---------
	public static float gridSize = 1;
	// Keys of the blocked squares, as snapToGrid(...).ToString().
	public static HashSet<string> blocks = new HashSet<string>();

	public static Transform spawn(Transform prefab){
		return Object.Instantiate(prefab) as Transform;
	}

	/// <summary>
	/// The square under pos as (x, z), rounded to the grid.
	/// </summary>
	public static Vector2 snapToGrid(Vector3 pos, float size){
		return new Vector2(round(pos.x, size), round(pos.z, size));
	}

	public static Vector3 snapToGrid3D(Vector3 pos, float size){
		return new Vector3(round(pos.x, size), round(pos.y, size), round(pos.z, size));
	}

	static float round(float value, float size){
		return (float)System.Math.Round(value / size) * size;
	}

	public static void blockSquare(Vector3 pos){
		blocks.Add(snapToGrid(pos, gridSize).ToString());
	}

	public static void unblockSquare(Vector3 pos){
		blocks.Remove(snapToGrid(pos, gridSize).ToString());
	}

	public static bool checkIfSpaceEmpty(Vector3 pos){
		return !blocks.Contains(snapToGrid(pos, gridSize).ToString());
	}

	public static void addScorePoints(int points){
		score += points;
	}

	/// <summary>
	/// Keeps the best score of the map in PlayerPrefs, under "Score" and the map's number.
	/// </summary>
	public static void updateScore(int map){
		if(score > PlayerPrefs.GetInt("Score" + map)){
			PlayerPrefs.SetInt("Score" + map, score);
		}
	}
}
