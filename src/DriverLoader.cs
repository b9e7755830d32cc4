/*
 * Spawns both drivers for a vehicle, builds Chu first and then Bro, and keeps both for the two
 * accessors. For each driver it instantiates the prefab and creates a speech bubble under the
 * race's bubble root that follows the driver. It gives that bubble to the driver's speaker and
 * registers the speaker with the dialogue player, then lets the vehicle attach the driver. Last,
 * it parents a fresh copy of the slide particle prefab under the driver's crash controller.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class DriverLoader : MonoBehaviour
{
    // dependencies

    [SerializeField] private DriverContainer _drivers;

    // prefabs

    [SerializeField] private GameObject _slideParticlesPrefab;

    // pointrs

    private ChuDriverController _chuDriver;
    private BroDriverController _broDriver;

    // properties

    public ChuDriverController chuDriver => _chuDriver;

    public BroDriverController broDriver => _broDriver;

    // methods

    public void AddDrivers(BaseVehicleController vehicle)
    {
        var dialoguePlayer = BaseRaceManager.I.dialoguePlayer;
        var speechBubbleRoot = BaseRaceManager.I.speechBubbleRoot;

        InitChuDriver(_drivers.chuDriverPrefab, _drivers.chuSpeechBubbleHolderPrefab,
            dialoguePlayer, speechBubbleRoot, vehicle);

        InitBroDriver(_drivers.broDriverPrefab, _drivers.broSpeechBubbleHolderPrefab,
            dialoguePlayer, speechBubbleRoot, vehicle);
    }

    private void InitChuDriver(ChuDriverController driverPrefab, FlectiveSpeechBubbleHolder speechBubbleHolderPrefab,
        RaceDialoguePlayer dialoguePlayer, RectTransform speechBubbleRoot,
        BaseVehicleController vehicle)
    {
        // vehicle.InitChuDriver is passed as the Action<T>, so the vehicle's own setup runs inside
        // InitDriver once the driver's speaker is connected.
        _chuDriver = InitDriver(driverPrefab, speechBubbleHolderPrefab,
            dialoguePlayer, speechBubbleRoot, vehicle.InitChuDriver);
    }

    private void InitBroDriver(BroDriverController driverPrefab, FlectiveSpeechBubbleHolder speechBubbleHolderPrefab,
        RaceDialoguePlayer dialoguePlayer, RectTransform speechBubbleRoot,
        BaseVehicleController vehicle)
    {
        _broDriver = InitDriver(driverPrefab, speechBubbleHolderPrefab,
            dialoguePlayer, speechBubbleRoot, vehicle.InitBroDriver);
    }

    private T InitDriver<T>(T driverPrefab, FlectiveSpeechBubbleHolder speechBubbleHolderPrefab,
        RaceDialoguePlayer dialoguePlayer, RectTransform speechBubbleRoot,
        Action<T> DriverInit)

        where T : BaseDriverController
    {
        var driver = InstantiateDriver(driverPrefab);

        var speechBubbleHolder = InstantiateSpeechBubble(speechBubbleHolderPrefab, speechBubbleRoot);
        // The bubble follows this transform, so it has to be the spawned instance and not the
        // prefab.
        speechBubbleHolder.positioner.owner = driver.transform;

        driver.speaker.speechBubble = speechBubbleHolder.speechBubble;
        dialoguePlayer.AddSpeaker(driver.speaker);

        DriverInit(driver);

        InstantiateSlideParticles(driver);

        return driver;
    }

    private T InstantiateDriver<T>(T driverPrefab) where T : BaseDriverController
    {
        return Instantiate(driverPrefab);
    }

    private FlectiveSpeechBubbleHolder InstantiateSpeechBubble(FlectiveSpeechBubbleHolder speechBubblePrefab,
        RectTransform _speechBubbleRoot)
    {
        return Instantiate(speechBubblePrefab, _speechBubbleRoot);
    }

    private void InstantiateSlideParticles(BaseDriverController driver)
    {
        var container = driver.crashController;
        var parent = container.transform;

        // true includes inactive children, so particle systems disabled in the prefab are still
        // collected and handed to the crash controller to play and stop.
        var systems = Instantiate(_slideParticlesPrefab, parent)
            .GetComponentsInChildren<ParticleSystem>(true);

        container.slideParticles = systems;
    }
}
