/*
 * Defines the three garage cars as specs and assembles a car GameObject from a spec, with body
 * colliders, damage, a colour palette, four wheels, suspension tuning limits, engine sound and a
 * hitch pin. RegisterPrefabs registers one deferred Build per spec under a "CARS/" path with
 * garage mode off. The menu scene calls Build directly with garage mode on. Database is a separate
 * deferred factory for the object that holds the save store, music, ads and resolution components.
 */
using System.Collections.Generic;
using NWH.WheelController3D;
using UnityEngine;
using static Ui;

/// <summary>The garage cars and the prefabs that Resources.Load and Instantiate hand out.</summary>
public static class Cars
{
    public struct Spec
    {
        public string name;
        /// <summary>
        /// price feeds the car's garage entry in the menu scene, and levelBonus goes to the car's
        /// CarDamage.
        /// </summary>
        public int price, levelBonus;
        /// <summary>
        /// Every entry in All has exactly four colours, which matches the four colour buttons,
        /// indices 0 to 3, on the garage page.
        /// </summary>
        public Color32[] palette;
    }

    public static readonly Spec[] All =
    {
        new Spec { name = "Jeep_03", price = 10000, levelBonus = 500, palette = new[] { new Color32(200, 30, 30, 255), new Color32(30, 60, 200, 255), new Color32(40, 160, 60, 255), new Color32(230, 200, 40, 255) } },
        new Spec { name = "Pickup_01", price = 30000, levelBonus = 800, palette = new[] { new Color32(240, 240, 240, 255), new Color32(20, 20, 20, 255), new Color32(240, 130, 20, 255), new Color32(120, 120, 120, 255) } },
        new Spec { name = "Truck_01", price = 70000, levelBonus = 1200, palette = new[] { new Color32(128, 128, 128, 255), new Color32(20, 30, 90, 255), new Color32(110, 110, 30, 255), new Color32(120, 20, 30, 255) } },
    };

    /// <summary>A car with its wheels, tuning, colour, damage, sound and hitch pin.</summary>
    public static GameObject Build(Spec spec, bool garageMode)
    {
        GameObject car = Obj(spec.name);
        car.layer = CarLayer;
        car.tag = "Player";
        CarController controller = Add<CarController>(car, c => c.garageMode = garageMode);
        Add<Rigidbody>(car);
        Add<BoxCollider>(car, b => b.size = new Vector3(2, 1.5f, 4));
        // A second, slightly larger box sits on a child named COLL: 2.2 by 1.6 by 4.2, against the
        // body's 2 by 1.5 by 4.
        Add<BoxCollider>(Obj("COLL", car), b => b.size = new Vector3(2.2f, 1.6f, 4.2f));
        Add<CarDamage>(car, d => d.LevelBonus = spec.levelBonus);
        // The palette is copied into a new list of Color32 values, so changing the component's
        // list leaves the spec's array untouched. Each car also gets its own body material named
        // after the spec.
        Add<CarColorPalet>(car, p => { p.carBody = new Material { name = spec.name + "_Body" }; p.ColorPalet = new List<Color32>(spec.palette); });
        List<WheelController> wheels = new List<WheelController>();
        // The wheels go into the list in the order FL, FR, RL, RR, and that list is what
        // MechanicTuning receives.
        foreach (string w in new[] { "FL", "FR", "RL", "RR" })
        {
            GameObject wheel = Obj("Wheel_" + w, car);
            wheels.Add(Add<WheelController>(wheel, wc => wc.Visual = Obj("Visual_" + w, wheel)));
        }
        Add<MechanicTuning>(car, m =>
        {
            m.MDefault = new MechanicDefault { KEY = spec.name, wheelRadius = 0.5f, wheelOfset = 0.5f, springLength = 0.5f, springStrength = 0.5f };
            m.Wc = wheels;
            m.minRadius = 0.3f; m.maxRadius = 0.4f;
            m.minSpringLength = 0.2f; m.maxSpringLength = 0.3f;
            m.minSpringStrength = 20000; m.maxSpringStrength = 30000;
            m.maxOffset = 0.2f;
        });
        RealisticEngineSound_mobile sound = Add<RealisticEngineSound_mobile>(Obj("EngineSound", car));
        Add<CarSoundSystem>(car, s => { s.CControl = controller; s.RC = sound; });
        GameObject pinGroup = Obj("PinGroup", car);
        GameObject pin = Obj("Pin", pinGroup);
        Add<BoxCollider>(pin, b => b.isTrigger = true);
        Add<Rigidbody>(pin, r => r.isKinematic = true);
        Add<JointPin>(pin);
        Add<PIN>(car, p => p.PINGroup = pinGroup);
        return car;
    }

    public static void RegisterPrefabs()
    {
        foreach (Spec spec in All)
        {
            // Each lambda captures its own copy of the spec. Invoking a registered factory
            // therefore builds that spec's car, with garage mode off.
            Spec s = spec;
            Resources.Register("CARS/" + s.name, new GameObject(s.name, () => Build(s, false)));
        }
    }

    /// <summary>The DATABASE prefab: the save store, the music, the interstitials and the resolution.</summary>
    public static readonly GameObject Database = new GameObject("DATABASE", () =>
    {
        GameObject go = Obj("DATABASE");
        Add<GameDB>(go);
        // The single AudioSource on the DATABASE object is handed to MusicManager, together with
        // two named clips for the menu and for gameplay.
        AudioSource audio = Add<AudioSource>(go);
        Add<MusicManager>(go, m =>
        {
            m.audioSource = audio;
            m.mainClip = new AudioClip { name = "MenuMusic" };
            m.gamePlayClip = new AudioClip { name = "GamePlayMusic" };
        });
        Add<AdmobManager>(go);
        Add<ResulationSetting>(go);
        return go;
    });
}
