/*
 * Plays the host's part for one scripted round: loads scene 0, then drives the frames, the pointer
 * and the contacts that Unity's physics would report, and prints what a player would see.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Game;
using static System.Console;

// Setup comes first: objects made after a load join the scene, so later prefabs would not stay out
// of it. LoadScene(0) then runs Build.
Game.Setup();
SceneManager.LoadScene(0);
WriteLine("-- Scene " + SceneManager.GetActiveScene().name + " loaded: the music starts");
// The first frame calls each behaviour's Start.
Engine.Frame();
var player = GameObject.Find("Cube");
var floor = GameObject.Find("Floor");

WriteLine("-- Drag to move, the camera follows");
Input.mousePosition = new Vector3(100f, 100f, 0f);
// Held is set before Run's first frame, so that frame reports the press through
// GetMouseButtonDown; Run(0.04f) plays two frames at (100, 100).
Input.held = true;
Run(0.04f);
Input.mousePosition = new Vector3(300f, 100f, 0f);
// Ten frames held at (300, 100), then five after release.
Run(0.2f);
Input.held = false;
Run(0.1f);
WriteLine($"player at {player.transform.position} facing {player.transform.rotation.eulerAngles}; camera at {GameObject.Find("Main Camera").transform.position}");

WriteLine("-- Collect a capsule");
var first = GameObject.Find("Capsule");
// Touch sends OnTriggerEnter to both sides, each with the other's Collider.
Engine.Touch(player, first);
WriteLine($"{Label("Score")}; capsule hidden: {!first.activeSelf}; new capsules: {Count("Capsule(Clone)")}; coin effects: {Count("CoinEffect(Clone)")}; high score saved: {PlayerPrefs.GetInt("highscore", 0)}");

WriteLine("-- Double score, effects removed after their lifeTime");
Engine.Touch(player, Place(star));
WriteLine($"cylinder {Material("Cylinder")}");
// The first capsule is hidden now and Find skips inactive objects, so its replacement is found by
// its clone name.
Engine.Touch(player, GameObject.Find("Capsule(Clone)"));
WriteLine($"{Label("Score")}; coin effects: {Count("CoinEffect(Clone)")}");
// 260 frames, past the 5 s that double score and coin effects last in the tests.
Run(5.2f);
WriteLine($"5.2 s later: cylinder {Material("Cylinder")}; coin effects: {Count("CoinEffect(Clone)")}");

WriteLine("-- The tenth point drops a meteor");
// Score is 3 here, 1 plus 2 under double score, so seven more capsules are taken; the loop stops
// only on this exact label.
while (Label("Score") != "Score - 10")
    Engine.Touch(player, GameObject.Find("Capsule(Clone)"));
var falling = GameObject.Find("Meteor(Clone)");
WriteLine($"{Label("Score")}; a meteor drops from {falling.transform.position}");

WriteLine("-- Slow and fast time");
Engine.Touch(player, Place(timeSlower));
WriteLine($"time scale {Time.timeScale}, cylinder {Material("Cylinder")}");
// 220 frames at 0.7 scale: 220 x 0.02 x 0.7 = 3.08 s of game time.
Run(4.4f);
WriteLine($"3 s of game time later: time scale {Time.timeScale}, cylinder {Material("Cylinder")}");
Engine.Touch(player, Place(timeFaster));
WriteLine($"time scale {Time.timeScale}, cylinder {Material("Cylinder")}");
// 160 frames at 1.3 scale: 160 x 0.026 = 4.16 s of game time.
Run(3.2f);
WriteLine($"4 s of game time later: time scale {Time.timeScale}, cylinder {Material("Cylinder")}");

WriteLine("-- A shield, spent on the meteor");
Engine.Touch(player, Place(heart));
WriteLine($"player {Material("Cube")}");
Engine.Touch(player, falling);
WriteLine($"player {Material("Cube")}, still playing: {player.activeSelf}; plasma effects: {Count("Plasma(Clone)")}");

WriteLine("-- The meteor removes power-ups, then lands");
var slower = Place(timeSlower);
var shield = Place(heart);
// Gone looks for removal from the scene, so a power-up that was only hidden would print false.
Engine.Touch(falling, slower);
Engine.Touch(falling, shield);
Engine.Touch(falling, floor);
WriteLine($"power-ups removed: {Gone(slower)}, {Gone(shield)}; meteor removed: {Gone(falling)}; a new one falls from {GameObject.Find("Meteor(Clone)").transform.position}");

WriteLine("-- The camera spawns huge meteors and power-ups");
// The ?. lets a missing spawn print an empty position instead of throwing.
WriteLine($"after {RunUntilAllSpawned()} frames: " + string.Join(", ", spawns.Select(name => $"{Count(name)} {name} at {GameObject.Find(name)?.transform.position}")));

WriteLine("-- A huge meteor removes a power-up, then lands");
var huge = GameObject.Find("HugeMeteor(Clone)");
var spawnedStar = GameObject.Find("Star(Clone)");
Engine.Touch(huge, spawnedStar);
Engine.Touch(huge, floor);
WriteLine($"star removed: {Gone(spawnedStar)}; huge meteor removed: {Gone(huge)}");

WriteLine("-- A bullet; the capsule spins");
var bullet = GameObject.Find("Bullet");
Engine.Touch(bullet, GameObject.Find("Walls"));
WriteLine($"bullet hit the walls: back at {bullet.transform.position}");
var spin = GameObject.Find("Capsule(Clone)").transform;
var turned = spin.rotation.eulerAngles;
Run(0.2f);
WriteLine($"10 frames later the bullet is at {bullet.transform.position}; the capsule turned by {spin.rotation.eulerAngles - turned}");

WriteLine("-- A hose sprays a crate, then the fire");
var fire = GameObject.Find("Fire").GetComponent<ParticleSystem>();
var hose = GameObject.Find("Hose").GetComponent<ParticleSystem>();
WriteLine($"fire burning: {fire.isPlaying}");
// Spray marks the crate, then the fire, as the hose's hit object while OnParticleCollision runs;
// only the second stops the fire.
Engine.Spray(hose, GameObject.Find("Crate"));
WriteLine($"crate sprayed: fire burning: {fire.isPlaying}");
Engine.Spray(hose, fire.gameObject);
WriteLine($"fire sprayed: fire burning: {fire.isPlaying}");

WriteLine("-- Hit by a bullet with no shield, restart");
Engine.Touch(player, bullet);
WriteLine($"{Label("GameOver")}; {Label("Highscore")}; player active: {player.activeSelf}; explosions: {Count("Explosion(Clone)")}; bullet back at {bullet.transform.position}");
Run(0.1f);
WriteLine($"restart buttons made: {Count("Play(Clone)")}; clicking the one shown");
// Find matches the exact name, so this clicks Build's own Play button, not the Play(Clone) counted
// above.
GameObject.Find("Play").GetComponent<Button>().onClick.Invoke();
// One frame so the fresh round's behaviours run Start before the labels are read.
Engine.Frame();
WriteLine($"fresh round: {Label("Score")}; player at {GameObject.Find("Cube").transform.position}; high score kept: {PlayerPrefs.GetInt("highscore", 0)}");

WriteLine("-- The Restart button");
var before = GameObject.Find("Cube");
GameObject.Find("Restart").GetComponent<Button>().onClick.Invoke();
Engine.Frame();
// Compared by reference: the reload builds a new Cube.
WriteLine($"scene {SceneManager.GetActiveScene().name} reloaded: a new player: {GameObject.Find("Cube") != before}; {Label("Score")}");
