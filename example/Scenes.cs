// The engine's part of the start: builds each scene's objects and wires the scripts' fields, as the scene files
// would. Art and sound are blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.LoadScene while Engine's building flag is set, so Engine.Wake
/// does nothing during it and no script gets Awake until the whole scene exists and its fields are
/// wired.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The names are the keys that Engine.LoadScene looks up, so a load must use exactly these
    /// strings, as Program does with "Main Menu"; AddScene overwrites on a repeated name, so a
    /// second Register call changes nothing.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Main Menu", MainMenuScene);
        Engine.AddScene("Vehicle Selection", VehicleSelectionScene);
        Engine.AddScene("Level Selection", LevelSelectionScene);
        Engine.AddScene("GamePlay", GamePlayScene);
        Engine.AddScene("Game Over", GameOverScene);
    }

    // Stands in for the car controls: puts the active vehicle's ray over the centre of the active object with the
    // tag, facing that object's forward turned by the degrees.
    public static void Drive(string tag, float degrees = 0)
    {
        var ray = UnityEngine.Object.FindObjectOfType<RayCastControllerScript>().transform;
        var target = GameObject.FindGameObjectWithTag(tag).transform;
        // The whole bus (the ray's parent) is turned first, so that ray.position below already
        // reflects the new heading. Example: with the target at (400, 0, 100) facing forward,
        // degrees 0, and the bus at the origin, the ray at local (0, 1, 2) gives an offset of
        // (400, -1, 98), and the bus moves by (400, 0, 98), putting the ray at (400, 1, 100).
        ray.parent.rotation = target.rotation * Quaternion.Euler(0, degrees, 0);
        var offset = target.position - ray.position;
        // The vertical part of the offset is dropped, so the bus keeps its height.
        ray.parent.position += new Vector3(offset.x, 0, offset.z);
    }

    /// <summary>
    /// The parent is set before the active flag; either way no Awake runs here while a scene is
    /// building.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true, params Type[] types)
    {
        // RectTransform is added to every UI object; Engine.Show prints a non-zero local position
        // only for a RectTransform.
        return Make(name, parent, active, types.Append(typeof(RectTransform)).ToArray());
    }

    static GameObject Label(string name, Transform parent, string text = "", bool active = true)
    {
        // The text starts empty by default; Engine.Show prints it in quotes.
        var go = Ui(name, parent, active, typeof(Text));
        go.GetComponent<Text>().text = text;
        return go;
    }

    // A box standing on the object's position.
    static GameObject Box(GameObject go, string tag, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // The centre is raised by half the height so the box's base rests on the object's
        // position. Example: size (3, 0.2, 9) gives centre (0, 0.1, 0), spanning y 0 to 0.2.
        box.center = new Vector3(0, size.y / 2, 0);
        // Engine.Triggers only reports pairs in which at least one box is a trigger, so two solid
        // boxes never meet.
        box.isTrigger = trigger;
        go.tag = tag;
        return go;
    }

    static GameObject Offscreen(GameObject go)
    {
        // The object stays active, so Engine.Show lists it, but it sits 2000 units to the left.
        go.transform.localPosition = new Vector3(-2000, 0, 0);
        return go;
    }

    static AudioClip Clip(string name)
    {
        // Only a name is set; the clip holds no sound.
        return new AudioClip { name = name };
    }

    static void MainCamera()
    {
        // Only the Main Menu, Vehicle Selection and GamePlay builders call this; Level Selection
        // and Game Over get no camera.
        Make("Main Camera", null, true, typeof(Camera), typeof(AudioSource)).tag = "MainCamera";
    }

    static void MainMenuScene()
    {
        MainCamera();
        var canvas = Ui("Canvas", null).transform;
        var menu = Ui("Main Menu", canvas).AddComponent<MainMenu>();
        // Dialogs and loading labels are built inactive, so they stay hidden until a script
        // activates them.
        menu.exitdlg = Label("Exit Dialog", canvas, "Exit the game?", false);
        menu.loading = Label("Loading", canvas, "Loading...", false);
        menu.click = Clip("click");
        var quality = Ui("Quality", canvas).AddComponent<Quality>();
        quality.qualityDlg = Label("Quality Dialog", canvas, "Graphics quality");
        quality.lowTick = Label("Low Tick", quality.qualityDlg.transform, "Low");
        quality.mediumTick = Label("Medium Tick", quality.qualityDlg.transform, "Medium");
        quality.highTick = Label("High Tick", quality.qualityDlg.transform, "High");
        Ui("Store", canvas).AddComponent<PurchasingScript>();
        var star = Ui("Star", canvas);
        star.transform.localPosition = new Vector3(-300, 29, 0);
        star.AddComponent<LinearMovementofStar>().value = 300;
    }

    static void VehicleSelectionScene()
    {
        MainCamera();
        var canvas = Ui("Canvas", null).transform;
        var cars = Ui("Vehicle Selection", canvas).AddComponent<CarChange>();
        cars.totalEarningTxt = Label("Total Earning", canvas).GetComponent<Text>();
        cars.velNum = Label("Vehicle Number", canvas).GetComponent<Text>();
        cars.leftButton = Ui("Left", canvas);
        cars.rightButton = Ui("Right", canvas);
        cars.exitdlg = Label("Exit Dialog", canvas, "Exit?", false);
        cars.buybtn = Ui("Buy", canvas);
        cars.locksprite = Ui("Lock", canvas);
        cars.playBtn = Ui("Next", canvas);
        // Prices ascending; the first vehicle is free.
        int[] prices = { 0, 500, 1000, 2000, 3000 };
        // The three arrays share an index: entry i of each belongs to vehicle i + 1, and only
        // index 0 starts active. Example: i = 2 gives "Bus 3", "$ 1000" and "40 seats", all
        // hidden.
        cars.carList = new GameObject[5];
        cars.Car_Prices = new Transform[5];
        cars.car_details = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            // These buses have no parent and carry no components; they stand only for the models
            // that the selection shows.
            cars.carList[i] = Make("Bus " + (i + 1), null, i == 0);
            cars.Car_Prices[i] = Label("Price " + (i + 1), canvas, "$ " + prices[i], i == 0).transform;
            cars.car_details[i] = Label("Details " + (i + 1), canvas, (20 + 10 * i) + " seats", i == 0).transform;
        }
        // Vehicles 2 to 5 take prices[1] to prices[4]; the free first price is not passed to the
        // script.
        cars.Vehicle2Price = prices[1];
        cars.Vehicle3Price = prices[2];
        cars.Vehicle4Price = prices[3];
        cars.Vehicle5Price = prices[4];
        // The message is a child of this container, so hiding the container hides the message too.
        cars.insuficientCash = Ui("Insufficient Cash", canvas, false);
        Label("Message", cars.insuficientCash.transform, "Not enough cash");
        cars.loading = Label("Loading", canvas, "Loading...", false);
        cars.freecashdlg = Label("Free Cash", canvas, "Watch an ad for $ 250", false);
        cars.click = Clip("click");
    }

    static void LevelSelectionScene()
    {
        var canvas = Ui("Canvas", null).transform;
        var levels = Ui("Level Selection", canvas, true, typeof(AudioSource)).AddComponent<LevelSelection>();
        levels.click = Clip("click");
        levels.loading = Label("Loading", canvas, "Loading...", false);
        levels.rateUs = Label("Rate Us", canvas, "Enjoying the game? Rate us", false);
        levels.scrollHand = Ui("Scroll Hand", canvas, false);
        levels.scrollHand.transform.localPosition = new Vector3(-200, 0, 0);
        levels.scrollHand.AddComponent<ScrollHand>().value = 200;
        levels.textHolder = Label("Message", canvas);
        levels.textHolder.AddComponent<Typing1>();
        // The script receives these messages as an array, so their order matters.
        levels.messages = new[] { "Level selected", "Level locked", "Choose a level first" };
        levels.levelButton = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            // Each button's children are made in this order: Number, Lock, then Unlocked, which
            // holds the Mark.
            var button = Ui("Level " + (i + 1), canvas, true, typeof(Button), typeof(BubbleFast));
            // A disabled script still gets Awake, because Engine.Wake does not check enabled, so
            // BubbleFast already sets its speed. Only Start and Update wait until it is enabled.
            button.GetComponent<BubbleFast>().enabled = false;
            Label("Number", button.transform, "" + (i + 1));
            Ui("Lock", button.transform);
            // The unlocked mark starts hidden, and its rotation script starts disabled.
            var mark = Ui("Unlocked", button.transform, false);
            var rotation = Ui("Mark", mark.transform).AddComponent<ObjectRotation>();
            rotation.enabled = false;
            rotation.speed = 90;
            rotation.z = true;
            levels.levelButton[i] = button.GetComponent<Button>();
        }
    }

    static void GamePlayScene()
    {
        // First, so that its Awake hides the other levels and the stops before their scripts wake.
        var manager = Make("Game Manager", null).AddComponent<GameManager>();
        MainCamera();
        manager.spawnPoint = Make("Spawn Points", null);
        manager.parkingPoint = Make("Parking Points", null);
        // Level i sits 200 units along x from level i - 1, and its spawn point is 30 units before
        // it on z. Example: level 7 (i = 6) has its stops under x 1200 and spawns at (1200, 0,
        // -30).
        for (int i = 0; i < 10; i++)
        {
            Make("Spawn " + (i + 1), manager.spawnPoint.transform).transform.localPosition = new Vector3(200 * i, 0, -30);
            var level = Make("Level " + (i + 1), manager.parkingPoint.transform).transform;
            level.localPosition = new Vector3(200 * i, 0, 0);
            // Levels 1 to 5 get one stop; levels 6 to 10 get two, at local z 0 and 100.
            for (int stop = 0; stop < (i < 5 ? 1 : 2); stop++)
                Stop(level, new Vector3(0, 0, 100 * stop));
        }
        // Bus 1 to Bus 5 fill indices 0 to 4, all built inactive.
        manager.vehicles = Enumerable.Range(1, 5).Select(Bus).ToArray();
        Hud();
    }

    // Child 0 the parking box, child 1 the passengers, child 2 the end group.
    static void Stop(Transform level, Vector3 at)
    {
        var stop = Make("Stop", level).transform;
        stop.localPosition = at;
        // The parking box is a flat trigger, 3 by 9 units, that carries the minimap icon.
        Box(Make("Parking", stop), "Parking", new Vector3(3, 0.2f, 9), true).AddComponent<bl_IconItem>();
        var passengers = Make("Passengers", stop).transform;
        // The passengers wait 4 units to the side of the stop's centre.
        passengers.localPosition = new Vector3(4, 0, 0);
        for (int i = 0; i < 2; i++)
        {
            // Each passenger is a solid box, so it only meets trigger boxes such as the bus door.
            // The two stand 1.5 units apart on z.
            var passenger = Box(Make("Passenger", passengers), "Passengers", new Vector3(0.6f, 1.8f, 0.6f), false);
            passenger.transform.localPosition = new Vector3(0, 0, 1.5f * i);
            // "Door" matches the tag given to each bus's door in Bus.
            passenger.AddComponent<PassengerEnterAI>().targetTagName = "Door";
            Make("Body", passenger.transform, true, typeof(Animator));
        }
        // The end group is built inactive, so Engine.Triggers ignores its End Point box until a
        // script activates the group.
        var end = Make("End", stop, false).transform;
        end.localPosition = new Vector3(0, 0, 40);
        Box(Make("End Point", end), "EndPoint", new Vector3(3, 0.2f, 9), true);
        var hardle = Make("Hardle", end);
        hardle.tag = "Hardle";
        hardle.transform.localPosition = new Vector3(6, 0, 0);
    }

    static GameObject Bus(int number)
    {
        // The bus body is a solid 2.5 by 2 by 8 box tagged "Player", resting on its position like
        // every other Box.
        var bus = Box(Make("Bus " + number, null, false, typeof(Rigidbody)), "Player", new Vector3(2.5f, 2, 8), false);
        // This child is the point that Drive moves over a target; it sits 1 unit up and 2 units
        // forward of the bus origin.
        Make("Ray", bus.transform, true, typeof(RayCastControllerScript)).transform.localPosition = new Vector3(0, 1, 2);
        // The door is a trigger box on the bus's side, 1.75 units out from its centre.
        var door = Box(Make("Door", bus.transform, true, typeof(PassengersControllingScript)), "Door", new Vector3(1, 2, 2), true);
        door.transform.localPosition = new Vector3(1.75f, 0, 0);
        return bus;
    }

    static void Hud()
    {
        var canvas = Ui("Canvas", null).transform;
        var hud = Ui("HUD", canvas, true, typeof(AudioSource)).AddComponent<HoodScript>();
        // The AudioSource wired here is the one added with the HUD object itself.
        hud.source = hud.GetComponent<AudioSource>();
        hud.buttonclick = Clip("click");
        hud.screemEffect = Clip("scream");
        hud.dollarEffect = Clip("dollar");
        hud.hornEffect = Clip("horn");
        // The message order matters, as the array is handed to the HUD script whole.
        hud.messages = new[] { "Drive to the bus stop", "Passengers are boarding", "Drive to the end point", "Passengers are leaving",
            "Passenger missed", "Low fuel", "Time is running out", "Not enough cash" };
        hud.infomessages = Label("Info", canvas).AddComponent<Typing>().GetComponent<Text>();
        hud.timeText = Label("Time", canvas).GetComponent<Text>();
        // The pulse scripts start disabled, so the labels keep their scale until a script enables
        // them.
        hud.timeText.gameObject.AddComponent<bubbleEffect>().enabled = false;
        hud.passengerDropTime = Label("Drop Time", canvas, "", false).GetComponent<Text>();
        hud.passengerDropTime.gameObject.AddComponent<bubbleEffect>().enabled = false;
        hud.passengerEarning = Label("Earning", canvas).GetComponent<Text>();
        // This object is made with Make, not Ui, so it gets no RectTransform.
        hud.timeWarning = Make("Time Warning", canvas, false, typeof(AudioSource)).GetComponent<AudioSource>();
        hud.fuel = Ui("Fuel", canvas, true, typeof(Image));
        hud.fuellow = Label("Fuel Low", canvas, "Low fuel", false);
        hud.dollarSign = Label("Dollar", canvas, "$");
        // The dollar sign is active but placed 1000 units below.
        hud.dollarSign.transform.localPosition = new Vector3(0, -1000, 0);
        hud.goodJob = Offscreen(Label("Good Job", canvas, "Good job!"));
        hud.gameComplete = Offscreen(Label("Level Complete", canvas, "Level complete"));
        hud.passengermissed = Offscreen(Label("Passenger Missed", canvas, "Passenger missed"));
        hud.gameFailed = Label("Level Failed", canvas, "Level failed", false);
        hud.refilTankDlg = Label("Refill Tank", canvas, "Out of fuel: refill for $ 50 or watch an ad", false);
        hud.insuficientCash = Label("Insufficient Cash", canvas, "Not enough cash", false);
        hud.pauseMenu = Label("Pause Menu", canvas, "Paused", false);
        hud.exitpanel = Label("Exit Panel", canvas, "Leave the level?", false);
        hud.loading = Label("Loading", canvas, "Loading...", false);
        hud.helpScreen = Label("Help", canvas, "Park on the stop, then drive to the end point", false);
        // The controls carry a CanvasGroup.
        hud.controls = Ui("Controls", canvas, true, typeof(CanvasGroup));
        hud.map = Ui("Map", canvas);
        hud.dashboard = Ui("Dashboard", canvas);
    }

    static void GameOverScene()
    {
        var canvas = Ui("Canvas", null).transform;
        var over = Ui("Game Over", canvas, true, typeof(AudioSource)).AddComponent<GameOver>();
        over.source = over.GetComponent<AudioSource>();
        over.clip = Clip("click");
        over.crash = Label("Crash", canvas, "Level failed", false);
        over.timeUp = Label("Time Up", canvas, "Time up", false);
        over.levelComplete = Label("Level Complete", canvas, "Level complete", false);
        over.loading = Label("Loading", canvas, "Loading...", false);
        // Next has an Image, so Engine.Show prints its fill. Restart gets no Button component.
        over.nextButton = Ui("Next", canvas, true, typeof(Button), typeof(Image), typeof(bubbleEffect));
        over.nextButton.GetComponent<bubbleEffect>().enabled = false;
        over.restartButton = Ui("Restart", canvas, true, typeof(bubbleEffect));
        over.restartButton.GetComponent<bubbleEffect>().enabled = false;
        over.totalEarningTxt = Label("Earning", canvas).GetComponent<Text>();
        over.timeTxt = Label("Time", canvas).GetComponent<Text>();
    }
}
