/*
 * Sets up the docked station interior. On start it tints the station materials and particle
 * effects from a comma-separated colour string, loads a logo image from the mod folder, spawns
 * traffic props near the player's ship and raises the audio volume. Each frame it removes itself
 * once the player is no longer docked and snaps once to the ship's position. When undock_eject is
 * set, it instead drives itself away with a speed that grows every frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.IO.Compression;

public class STATION_INTERIOR : MonoBehaviour
{
	//###  SOUND  ###
	public AudioSource[] STATION_soundfx;
	//###  OBJECTS  ###
	public GameObject[] STATION_parts;
	public GameObject[] STATION_cores;
	public GameObject[] STATION_structures;
	public GameObject STATION_logo;
	public SpriteRenderer STATION_logo_sp;
	public string STATION_logo_file;
	public VideoClip[] BILLBOARD_videos = new VideoClip[25];
	public Material STATION_material;
	public Material STATION_structure_material;
	public Material STATION_special_material;
	public ParticleSystem STATION_door;
	public ParticleSystem STATION_fog;
	
	public int STATION_prefab_interior_id;
	public int STATION_stacks;
	public int STATION_walls;
	public int STATION_bridges;
	public float STATION_twist;
	public Vector3 STATION_stack_position;
	
	public int panel_prefab_id;
	public string STATION_seed;
	public string STATION_color;
	public float STATION_slidespeed;
	public int BILLBOARD_max_images;
	public int BILLBOARD_max_videos;
	public bool undock_eject;
	public float undock_speed;
	
	public bool mapmode;
	public bool position_interior_to_ship;
	
	
	void Start()
	{
		
		BILLBOARD_max_images = 0;
		BILLBOARD_max_videos = 0;
		
		undock_eject = false;
		// Starts negative and Update subtracts 50 every frame while ejecting, so after two frames
		// it is -200; the sign of this value decides which way the interior moves.
		undock_speed = -100;
		
		position_interior_to_ship = false;
		
		loadStationInterior();
		createStationBots();
		startSound();
	}
	
	void Update()
	{
		
		if (!GlobalVars.PLAYER_isdocked)
		{
			// Destroy takes effect at the end of the frame, so the rest of this Update still runs
			// once more.
			Destroy(gameObject);
		}
		
		if (undock_eject)
		{
			
			undock_speed -= 50;
			
			// Interior 5 slides along world Z, and with a negative speed the += moves it toward
			// -Z; other interiors move on Y at ten times the rate, and subtracting up times a
			// negative speed moves them upward.
			if (STATION_prefab_interior_id == 5)
			{
				transform.position += Vector3.forward * Time.deltaTime * undock_speed;
			}
			else
			{
				transform.position -= Vector3.up * Time.deltaTime * undock_speed * 10;
			}
			
			
		}
		else
		{
			
			// Snaps only on the first frame the ship object exists; the flag then stops further
			// snapping, so later ship movement is not followed.
			if (GlobalGUIVars.SHIP_gameobject != null && position_interior_to_ship == false)
			{
				transform.position = GlobalGUIVars.SHIP_gameobject.transform.position;
				position_interior_to_ship = true;
			}
			
		}
		
		
		
	}

	//###  AUDIO  ###
	public void startSound()
	{
		foreach(AudioSource a in STATION_soundfx)
		{
			a.volume = 1f;
		}
	}
	
	public void randomizeStationInteriorSeed()
	{
		
		GameObject genny = GameObject.Find("MAIN_generator");
		STATION_seed = genny.GetComponent<MAIN_generator>().interiorStationSeedGenerator();
		// Re-applies the colour string and the logo after the new seed is stored.
		loadStationInterior();
	}
	 

	public void loadStationLogo()
	{
		STATION_logo.GetComponent<SpriteRenderer>().sprite = loadSpriteImage(STATION_logo_file);
	}
	
	public Sprite loadSpriteImage(string image_file)
	{
		string path = Application.dataPath + "/MOD/stations/images/" + image_file;

		if(File.Exists(path))
		{
			var bytes = System.IO.File.ReadAllBytes(path);
			// 512x256 is only a starting size; LoadImage replaces it with the image's own
			// dimensions, which is why the Rect below reads width and height after loading.
			Texture2D texture = new Texture2D(512,256,TextureFormat.RGB24,false);
			texture.LoadImage(bytes);
			Sprite NewSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f,0.5f), 100.0f);
			bytes = null;
			return NewSprite;
		}
		else
		{
			// A missing file yields null, which loadStationLogo assigns as is, leaving the logo
			// renderer without a sprite.
			return null;
		}
		
	}

	public void loadStationInterior()
	{
		// STATION_color must hold at least four comma-separated numbers (red, green, blue, alpha);
		// fewer parts throw when indexed, and non-numeric parts make float.Parse throw.
		string[] interiors = STATION_color.Split(',');

		STATION_material.SetColor("_EmissionColor", new Color(float.Parse(interiors[0]), float.Parse(interiors[1]), float.Parse(interiors[2]), float.Parse(interiors[3])));
		STATION_structure_material.SetColor("_EmissionColor", new Color(float.Parse(interiors[0]), float.Parse(interiors[1]), float.Parse(interiors[2]), float.Parse(interiors[3])));
		// The special material gets a lighter tint, with each channel raised by 0.35 and a fixed
		// alpha of 0.25, so 0.2,0.4,0.6 becomes 0.55,0.75,0.95; the fog below is lifted by 0.25
		// instead.
		STATION_special_material.color = new Color(float.Parse(interiors[0])+0.35f, float.Parse(interiors[1])+0.35f, float.Parse(interiors[2])+0.35f, 0.25f);

		STATION_slidespeed = 1;

		STATION_door.startColor = new Color(float.Parse(interiors[0]), float.Parse(interiors[1]), float.Parse(interiors[2]), float.Parse(interiors[3]));
		STATION_fog.startColor = new Color(float.Parse(interiors[0])+0.25f, float.Parse(interiors[1])+0.25f, float.Parse(interiors[2])+0.25f, 0.95f);

		loadStationLogo();
	}
	
	public void createStationBots()
	{
		
		if (GlobalVars.GAME_OPTIONS_GRAPHICS_station_traffic)
		{
			
			int bot_to_instantiate = 2;
			int qty_of_triangles = 2;
			
			for (int x = 0; x < qty_of_triangles; x++)
			{
				// Needs the ship object to exist at Start; props land at random points within 250
				// units of it.
				Instantiate(GlobalPrefabs.ITEM_props[bot_to_instantiate], GlobalGUIVars.SHIP_gameobject.transform.position + UnityEngine.Random.insideUnitSphere * 250, Quaternion.identity);
			}
			
			int qty_of_tranports = 1;
			
			for (int x = 0; x < qty_of_tranports; x++)
			{
				// This prop carries STATION_tram, whose Start builds a whole chain of cars from
				// this single instance.
				Instantiate(GlobalPrefabs.ITEM_props[4], GlobalGUIVars.SHIP_gameobject.transform.position + UnityEngine.Random.insideUnitSphere * 500, Quaternion.identity);
			}
			
		}
	}
	
	
}
