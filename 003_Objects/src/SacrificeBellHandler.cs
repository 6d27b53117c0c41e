/*
 * When the active flag is set, a round start picks one of three bell layouts at random,
 * instantiates the prefab at that layout's spawn point and initializes it with an integer.
 * ClearBell later destroys it, and since only the latest instance is held, it removes just that
 * one.
 */
using UnityEngine;

/*
    Class handling the "if sacrifice bell is present on map" mechanics, creating the sacrifice bell upon game start and setting its config.
 */
public class SacrificeBellHandler : Singleton<SacrificeBellHandler>
{
    [SerializeField] public SacrificeBell prefab;
    [SerializeField] public Transform[] spawnPositions;
    /// <summary>
    /// Must be set before StartRound runs; while it is false, StartRound creates nothing.
    /// </summary>
    public bool isSacriceBellActive = false;
    private SacrificeBell bellInstance;

    protected internal int position;

    protected override void Awake()
    {
        base.Awake();
    }

    public void StartRound()
    {
        if (isSacriceBellActive)
        {
            // The integer overload excludes its upper bound, so the result is 0, 1 or 2 and the
            // default case is never reached from here.
            int randomNum = UnityEngine.Random.Range(0, 3);
            CreateBell(randomNum);
        }
    }


    /// <summary>
    /// Layouts: 0 uses spawn point 0 with Initialize(3), 1 uses spawn point 1 with Initialize(2),
    /// and 2 uses spawn point 0 with Initialize(2). Any other value does nothing, and
    /// spawnPositions needs at least two entries.
    /// </summary>
    public void CreateBell(int config)
    {
        Debug.Log("CREATEING BELL AT VARIATION " + config);
        switch (config)
        {
            case 0:
                bellInstance = GameObject.Instantiate(prefab.gameObject).GetComponent<SacrificeBell>();
                bellInstance.transform.position = spawnPositions[0].position;
                bellInstance.Initialize(3);
                break;

            case 1:
                bellInstance = GameObject.Instantiate(prefab.gameObject).GetComponent<SacrificeBell>();
                bellInstance.transform.position = spawnPositions[1].position;
                Debug.Log("BELL INSTANCE IS NULL " + (bellInstance == null));
                bellInstance.Initialize(2);
                break;

            case 2:
                bellInstance = GameObject.Instantiate(prefab.gameObject).GetComponent<SacrificeBell>();
                bellInstance.transform.position = spawnPositions[0].position;
                bellInstance.Initialize(2);
                break;

            default:
                break;

        }
    }

    public void ClearBell()
    {
        Debug.Log("CLEAR BELL process " + ((bellInstance != null) ? "esitses" : "doesnt exist"));
        if (bellInstance != null)
            Destroy(bellInstance.gameObject);
    }
}
