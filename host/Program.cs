// The start: plays Unity's part. It starts the game server stand-in (unless --home names a server),
// builds the boot scene, registers the builder of "MainScene", runs frames and reads commands from
// standard input, one a line, until `quit` or the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cars;
using Common.Managers;
using Common.Managers.States;
using Maps.Elements;

namespace Host
{
	/// <summary>
	/// Drives the game from standard input: Main parses the arguments and builds the boot objects,
	/// then hands each line to Run. Run acts on the scene through StandIn and the game's own
	/// handlers, then advances two frames. The held fingers and lastPressed persist between
	/// commands, so a press, its drags and its release can come on separate lines.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Numbers parse and print with a dot whatever the machine's locale, so "0.5" always reads
		/// as a half.
		/// </summary>
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		// The fingers held down, by the name of what they press, and the last one pressed.
		static readonly Dictionary<string, Touch> fingers = new Dictionary<string, Touch>();
		/// <summary>
		/// Drag moves only this finger. It stays set after its release, and Drag then throws
		/// because fingers no longer holds that name.
		/// </summary>
		static string lastPressed;

		public static int Main(string[] args)
		{
			string home = null;
			bool testLevel = false;
			// An unknown argument, or --home given last with no URL after it, falls through to the
			// usage message and exit code 2.
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--home" && i + 1 < args.Length)
					home = args[++i];
				else if (args[i] == "--test-level")
					testLevel = true;
				else
				{
					Console.Error.WriteLine("usage: host [--home URL] [--test-level]");
					return 2;
				}
			}

			// With no --home, a local game server is started and its BaseUrl becomes home; the
			// server's output goes through StandIn.Print like everything else.
			if (home == null)
			{
				var server = new GameServer.Server();
				server.Output = StandIn.Print;
				server.Start();
				home = server.BaseUrl;
			}
			// A home without a trailing slash gets one before MainScene receives it.
			if (!home.EndsWith("/"))
				home += "/";

			// The builder is registered before the boot objects exist, so it is already known when
			// boot asks for the main scene.
			MainScene.Register(home);
			if (testLevel)
				MainScene.BuildTestBoot();
			else
				new GameObject("StartGame").AddComponent<Gameplay.StartGame>();
			// Two frames let the boot objects run their first updates before the first command is
			// read.
			Frames(2);

			string line;
			// Input ends at end of stream or at "quit", and both return 0. Blank lines and lines
			// starting with # are skipped.
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				if (line == "quit")
					break;
				try
				{
					// Splitting drops empty pieces, so "click  Play" gives ["click", "Play"]. A
					// failing command is printed and the loop goes on with the next line.
					Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
				}
				catch (Exception e)
				{
					StandIn.Print("host: " + line + ": " + e.Message);
				}
			}
			return 0;
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				StandIn.Frame();
		}

		/// <summary>
		/// A malformed number throws FormatException, which Main's loop reports.
		/// </summary>
		static float F(string s) { return float.Parse(s, Inv); }

		/// <summary>
		/// Joins the words from index from onward with single spaces, so names that contain spaces
		/// survive the split.
		/// </summary>
		static string Rest(string[] a, int from) { return string.Join(" ", a, from, a.Length - from); }

		public static void Run(string[] a)
		{
			// Commands that only report or wait return at once, while those that act on the scene
			// break out to the frames at the end. A missing argument throws
			// IndexOutOfRangeException, which Main reports.
			switch (a[0])
			{
				case "frames": Frames(int.Parse(a[1])); return;
				// Seconds become frames at 60 per second, rounded up: "wait 0.5" runs 30 frames
				// and "wait 0.01" runs 1.
				case "wait": Frames(Mathf.CeilToInt(F(a[1]) * 60f)); return;
				case "screen": ShowScreen(); return;
				case "car": ShowCar(a.Length > 1 ? a[1] : null); return;
				case "prefs": ShowPrefs(); return;
				case "click":
					Find<Button>(Rest(a, 1)).OnPointerClick(new PointerEventData(EventSystem.current));
					break;
				case "toggle":
					Find<Toggle>(Rest(a, 1)).OnPointerClick(new PointerEventData(EventSystem.current));
					break;
				case "type": Find<InputField>(a[1]).text = Rest(a, 2); break;
				case "slide": Find<Slider>(a[1]).value = F(a[2]); break;
				// The name is looked up only among the inactive children that Hidden returns, and
				// the numbering with # counts only those.
				case "show": Find(Rest(a, 1), Hidden()).gameObject.SetActive(true); break;
				case "press": Press(Rest(a, 1)); break;
				case "release": Release(Rest(a, 1)); break;
				case "drag": Drag(F(a[1]), F(a[2])); break;
				case "axis": StandIn.SetAxis(a[1], F(a[2])); break;
				// The acceleration has x from the argument, y 0 and z -1.
				case "tilt": StandIn.SetAcceleration(new Vector3(F(a[1]), 0f, -1f)); break;
				case "park": Park(); break;
				case "hit": Hit(F(a[1]), F(a[2]), F(a[3]), a.Length > 4 ? a[4] : null); break;
				case "enter": Enter(a[1], a.Length > 2 ? a[2] : null); break;
				case "slip":
					// Every wheel of the chosen car gets zero as its first slip value and the
					// given number as its second.
					foreach (WheelCollider wheel in CarNamed(a.Length > 2 ? a[2] : null).wheels.wheels)
						StandIn.SetWheelSlip(wheel, 0f, F(a[1]));
					break;
				default: StandIn.Print("host: unknown command " + a[0]); return;
			}
			// Two frames let physics and UI react before the next command or report.
			Frames(2);
		}

		// The active components of type T, each with the name it is called by: its object's name
		// without "(Clone)", numbered NAME#1, NAME#2... where several share one.
		static List<KeyValuePair<string, T>> Named<T>(T[] all = null) where T : Component
		{
			// With no array given, only active objects are searched; Find passes Hidden() to
			// search inactive ones instead.
			all = all ?? UnityEngine.Object.FindObjectsOfType<T>();
			var count = new Dictionary<string, int>();
			// A first pass counts the names so that only shared names get numbers. Three objects
			// called Star become Star#1, Star#2 and Star#3 in FindObjectsOfType order, while a
			// lone Play stays Play.
			foreach (T c in all)
				count[Name(c)] = count.TryGetValue(Name(c), out int n) ? n + 1 : 1;
			var seen = new Dictionary<string, int>();
			var result = new List<KeyValuePair<string, T>>();
			foreach (T c in all)
			{
				string name = Name(c);
				seen[name] = seen.TryGetValue(name, out int k) ? k + 1 : 1;
				result.Add(new KeyValuePair<string, T>(count[name] > 1 ? name + "#" + seen[name] : name, c));
			}
			return result;
		}

		static string Name(Component c) { return c.name.Replace("(Clone)", ""); }

		static T Find<T>(string name, T[] among = null) where T : Component
		{
			// A plain name also matches the first of several that share it, so "Star" finds
			// Star#1.
			foreach (var pair in Named(among))
				if (pair.Key == name || pair.Key == name + "#1")
					return pair.Value;
			throw new Exception("no " + (among == null ? "active " : "inactive ") + typeof(T).Name + " named " + name);
		}

		// The inactive objects that the editor's hierarchy shows: those under an active parent.
		static Transform[] Hidden()
		{
			var hidden = new List<Transform>();
			// Only each transform's direct children are checked, and a child counts when its own
			// activeSelf is false.
			foreach (Transform parent in UnityEngine.Object.FindObjectsOfType<Transform>())
				foreach (Transform child in parent)
					if (!child.gameObject.activeSelf)
						hidden.Add(child);
			return hidden.ToArray();
		}

		static void ShowScreen()
		{
			// The state stack is read by reflection: every non-public instance field holding a
			// List<State> is listed in list order and joined with " > ". With no machine, the line
			// ends empty.
			var machine = Manager.Get<StateMachineManager>();
			var stack = new List<string>();
			if (machine != null)
				foreach (FieldInfo f in typeof(StateMachineManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
					if (f.GetValue(machine) is List<State> states)
						states.ForEach(s => stack.Add(s.GetType().Name));
			StandIn.Print("states: " + string.Join(" > ", stack));
			var weather = Manager.Get<Maps.WeatherManager>();
			// Weather prints "none" when there is no WeatherManager or it has no current weather;
			// halos are counted as active ones out of all found.
			foreach (var level in Named<Maps.LevelConfigBehaviour>())
			{
				Transform[] halos = level.Value.transform.FindChildrenRecursively("Halo");
				StandIn.Print("level " + level.Key + ": weather " + (weather != null && weather.currentWeatherInfo != null ? weather.currentWeatherInfo.type.ToString() : "none")
					+ ", halos on " + Array.FindAll(halos, h => h.gameObject.activeSelf).Length + "/" + halos.Length);
			}
			foreach (var t in Named<Text>())
				StandIn.Print("text " + t.Key + ": " + t.Value.text);
			// The bar's fill is the width between its pill anchors: anchorMin.x 0 and anchorMax.x
			// 0.75 print 0.75. It prints only while the health panel is shown.
			foreach (var hud in Named<States.GameplayStateConnector>())
				if (hud.Value.healthTransform.gameObject.activeSelf)
					StandIn.Print(string.Format(Inv, "health bar: {0:0.00}", hud.Value.healthBarPillsTransform.anchorMax.x - hud.Value.healthBarPillsTransform.anchorMin.x));
			foreach (var b in Named<Button>())
			{
				// The label is the first Text in the button's children, bracketed only when
				// non-empty.
				Text label = b.Value.GetComponentInChildren<Text>();
				StandIn.Print("button " + b.Key + (label != null && label.text != "" ? " [" + label.text + "]" : "") + (b.Value.IsInteractable() ? "" : " (not interactable)"));
			}
			foreach (var t in Named<Toggle>())
				StandIn.Print("toggle " + t.Key + ": " + (t.Value.isOn ? "on" : "off"));
		}

		// A finger goes down on the repeat button or area, 100 pixels above its centre.
		static void Press(string name)
		{
			// Each name holds at most one finger, so pressing the same name twice throws.
			if (fingers.ContainsKey(name))
				throw new Exception(name + " is pressed already");
			GameObject target = Find<Transform>(name).gameObject;
			if (target.GetComponent<IPointerDownHandler>() == null)
				throw new Exception(name + " is no button or area");
			// The new finger takes the lowest free id: with 0 and 2 held, it gets 1.
			int id = 0;
			while (new List<Touch>(fingers.Values).Exists(t => t.fingerId == id))
				id++;
			Vector3 p = target.transform.position;
			fingers[name] = new Touch { fingerId = id, position = new Vector2(p.x, p.y + 100f), phase = TouchPhase.Began };
			lastPressed = name;
			// Touches are published before OnPointerDown, so a handler reading input already sees
			// the new finger.
			Touches();
			target.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData(EventSystem.current) { pointerId = id });
		}

		static void Release(string name)
		{
			if (!fingers.TryGetValue(name, out Touch touch))
				throw new Exception(name + " is not pressed");
			// The finger is dropped and the touches are republished before OnPointerUp. A target
			// with no up handler simply loses the finger.
			fingers.Remove(name);
			Touches();
			IPointerUpHandler target = Find<Transform>(name).GetComponent<IPointerUpHandler>();
			if (target != null)
				target.OnPointerUp(new PointerEventData(EventSystem.current) { pointerId = touch.fingerId });
		}

		static void Drag(float dx, float dy)
		{
			if (lastPressed == null || !fingers.TryGetValue(lastPressed, out Touch touch))
				throw new Exception("no finger is down");
			// Moves add up from the press point: two drags of (10, 0) leave the finger 20 pixels
			// right. The touch is stored back under its name with phase Moved.
			touch.position += new Vector2(dx, dy);
			touch.phase = TouchPhase.Moved;
			fingers[lastPressed] = touch;
			Touches();
		}

		static void Touches()
		{
			// StandIn receives every held finger as the current touches, in dictionary order.
			StandIn.SetTouches(new List<Touch>(fingers.Values).ToArray());
		}

		// The car on the player's layer: the one driven, or the one shown in the garage.
		static Car Player()
		{
			foreach (Car car in UnityEngine.Object.FindObjectsOfType<Car>())
				if (car.gameObject.layer == LayerMask.NameToLayer("Player Car"))
					return car;
			throw new Exception("no player car");
		}

		static Collider Body(Car car)
		{
			// The first collider that is not a wheel stands for the car's body when a trigger is
			// entered.
			foreach (Collider c in car.GetComponentsInChildren<Collider>())
				if (!(c is WheelCollider))
					return c;
			throw new Exception("the player car has no body collider");
		}

		// The player car stands on the first place not yet taken, of the lowest order shown.
		static void Park()
		{
			Car car = Player();
			TargetPlaceController next = null;
			// Of the free places whose pulsing particles are shown, the lowest targetPlaceOrder
			// wins, and ties keep the first found. With shown free places of orders 2 and 1, order
			// 1 is chosen.
			foreach (TargetPlaceController place in UnityEngine.Object.FindObjectsOfType<TargetPlaceController>())
				if (!place.targetPlaceApplied && place.pulsingParticleSystem != null && place.pulsingParticleSystem.gameObject.activeSelf
					&& (next == null || place.targetPlaceOrder < next.targetPlaceOrder))
					next = place;
			if (next == null)
				throw new Exception("no target place is shown");
			// The car is placed on the spot with its motion zeroed, then the place receives
			// OnTriggerEnter directly with the body collider.
			car.transform.position = next.transform.position;
			car.transform.rotation = next.transform.rotation;
			car.body.velocity = Vector3.zero;
			car.body.angularVelocity = Vector3.zero;
			next.gameObject.SendMessage("OnTriggerEnter", Body(car));
		}

		// A collision at the car's local point (x, 0, z), on the player car or the car named `name`.
		static void Hit(float speed, float x, float z, string name)
		{
			Car car = CarNamed(name);
			// One object named Obstacle serves every hit; the first hit creates it with a
			// Collider.
			GameObject obstacle = GameObject.Find("Obstacle");
			if (obstacle == null)
			{
				obstacle = new GameObject("Obstacle");
				obstacle.AddComponent<Collider>();
			}
			// The point is in car space. "hit 10 0 2" takes the point 2 units along the car's z
			// axis and aims a relative velocity of 10 from it toward the car's centre.
			Vector3 point = car.transform.TransformPoint(new Vector3(x, 0f, z));
			Vector3 towards = (car.transform.position - point).normalized;
			var collision = new Collision(obstacle.GetComponent<Collider>(), towards * speed, new ContactPoint(point));
			car.gameObject.SendMessage("OnCollisionEnter", collision);
		}

		// The player car (or the car named `by`) enters the trigger of the object named `name`.
		static void Enter(string name, string by)
		{
			// Without by, the player car's body enters; otherwise the active Collider with that
			// name does.
			Collider collider = by == null ? Body(Player()) : Find<Collider>(by);
			Find<Transform>(name).gameObject.SendMessage("OnTriggerEnter", collider);
		}

		static Car CarNamed(string name) { return name == null ? Player() : Find<Car>(name); }

		static string Rgb(LensFlare flare)
		{
			// Two decimals per channel, joined with slashes, or "off" for a disabled flare.
			return flare.enabled ? string.Format(Inv, "{0:0.00}/{1:0.00}/{2:0.00}", flare.color.r, flare.color.g, flare.color.b) : "off";
		}

		// The car's pose, drive, health and effects, the sounds playing and the camera.
		static void ShowCar(string name)
		{
			Car car = CarNamed(name);
			Vector3 p = car.transform.position;
			var d = car.damages;
			// Speed is m/s times 3.6, so 10 m/s prints 36.0. Health is (1 -
			// wholeCarPercentageDamages) times 100, so damage 0.25 prints 75%.
			StandIn.Print(string.Format(Inv, "car: at ({0:0.00}, {1:0.00}, {2:0.00}) heading {3:0} speed {4:0.0} km/h gear {5} torque {6:0} brake {7:0} steer {8:0.0}",
				p.x, p.y, p.z, car.transform.eulerAngles.y, car.body.velocity.magnitude * 3.6f, car.gears.currentGearIndex,
				car.wheels.motorTorque, car.wheels.brakeTorque, car.wheels.steerAngle));
			StandIn.Print(string.Format(Inv, "car: health {0:0}% damages front-left {1:0.00} front-right {2:0.00} back-left {3:0.00} back-right {4:0.00}",
				(1f - d.wholeCarPercentageDamages) * 100f, d.GetDamagesFor(-1, 1), d.GetDamagesFor(1, 1), d.GetDamagesFor(-1, -1), d.GetDamagesFor(1, -1)));
			var effects = new List<string>();
			foreach (Transform effect in d.effectsParent)
				effects.Add(Name(effect));
			int skidmarks = 0;
			// Every running particle system named skidmark in the scene is counted, not only those
			// of this car.
			foreach (ParticleSystem system in UnityEngine.Object.FindObjectsOfType<ParticleSystem>())
				if (Name(system) == "skidmark" && !system.isStopped)
					skidmarks++;
			var sounds = new List<string>();
			// The clip names of every playing AudioSource in the scene are listed.
			foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
				if (source.isPlaying)
					sounds.Add(source.clip.name);
			StandIn.Print("car: lights " + (car.lights.enabled ? "front " + Rgb(car.lights.rlFlare) + " back " + Rgb(car.lights.blFlare) : "off") + ", effects [" + string.Join(", ", effects)
				+ "], skidmarks " + skidmarks + ", sounds [" + string.Join(", ", sounds) + "]");
			Transform eye = UnityEngine.Camera.main.transform;
			StandIn.Print(string.Format(Inv, "camera: at ({0:0.00}, {1:0.00}, {2:0.00}) pitch {3:0} yaw {4:0} fov {5:0} colour x{6:0.00}",
				eye.position.x, eye.position.y, eye.position.z, eye.eulerAngles.x, eye.eulerAngles.y, UnityEngine.Camera.main.fieldOfView,
				eye.GetComponent<WeatherColorCorrection>().currentColorMultiply));
		}

		// Every key the game uses that is set (the shop's only for what is owned); the game reads
		// all but the datapile's as numbers.
		static void ShowPrefs()
		{
			// Ownership flags that are 0 are skipped, so only owned items show. Keys starting with
			// "stats.datapile." print "(batch)" instead of being read with GetInt.
			foreach (string key in MainScene.PrefsKeys())
				if (PlayerPrefs.HasKey(key) && !(key.StartsWith("owned.") && PlayerPrefs.GetInt(key) == 0))
					StandIn.Print("pref " + key + " = " + (key.StartsWith("stats.datapile.") ? "(batch)" : PlayerPrefs.GetInt(key).ToString(Inv)));
		}

	}
}
