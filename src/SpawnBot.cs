/*
 * Spawns animal bots near the player from a marker object, and keeps PlayerController's dinos
 * array in step with all objects tagged "dino". Every half second a non-fish marker rolls a
 * number, and six of the values each name a bot prefab. A spawn needs the player between 50 and
 * 120 units away, fewer than seven tagged objects in the scene, and no other tagged object within
 * 8 units of the marker. New bots load from Resources and are parented under the "_SnakeBots"
 * object, which must exist at that moment.
 */
using UnityEngine;

public class SpawnBot : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake from the marker's height; a true value makes Update skip all spawning.
    /// </summary>
    private bool isFish;
    private PlayerController plc;
    private Transform pl;
    /// <summary>
    /// Reused both for the player distance and for each tagged object's distance in the
    /// nearest-neighbour scan.
    /// </summary>
    private float d;
    /// <summary>
    /// Smallest distance from the marker to another tagged object, reset to 99999 before each scan.
    /// </summary>
    private float md;
    /// <summary>
    /// Seconds since the last roll, reset to zero each time it passes timer.
    /// </summary>
    private float t;
    private float timer;
    /// <summary>
    /// Spawns happen only while the tagged count is below this value.
    /// </summary>
    private int max;
    private GameObject g;
    /// <summary>
    /// Result of the roll; 2, 3, 4, 5, 7 and 8 each pick a prefab, and any other value spawns
    /// nothing.
    /// </summary>
    private int rnd;
    /// <summary>
    /// dhi and dlow bound the player distance, and both ends are exclusive.
    /// </summary>
    private float dhi;
    private float dlow;

    private void Awake()
    {
        max = 7;
        timer = 0.5f;
        dhi = 120;
        dlow = 50;
        // Both lookups run in Awake, so objects named "Player" and "GameManager" must be in the
        // scene when this marker wakes, and GameManager must carry a PlayerController.
        pl = GameObject.Find("Player").transform;
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
        // Removing the mesh leaves the marker invisible while its transform still gives the spawn
        // point.
        Destroy(GetComponent<MeshRenderer>());
        Destroy(GetComponent<MeshFilter>());
        // Markers placed below height 39.5 are flagged; for example, y = 20 sets the flag while y
        // = 45 does not.
        if (transform.position.y < 39.5f)
        {
            isFish = true;
        }
    }

    void Start()
    {
        // Start runs after every Awake, so the array here holds the tagged objects present when
        // the scene starts; each marker overwrites it with the same query.
        plc.dinos = GameObject.FindGameObjectsWithTag("dino");
    }

    void Update()
    {
        // Accumulates frame time, so with timer 0.5 a roll happens about twice a second however
        // fast frames come.
        t += Time.deltaTime;

        if (t > timer)
        {
            t = 0;
            if (!isFish)
            {
                // The integer overload excludes the upper bound, so rnd is 1 to 99; with six
                // prefab values a marker attempts a spawn on average once in 16.5 rolls, about
                // every 8 seconds.
                rnd = Random.Range(1, 100);
                if (rnd == 2)
                {
                    // Example: a player 80 units away passes, while one at 40 or 130 units fails.
                    d = Vector3.Distance(pl.position, transform.position);
                    if (d < dhi && d > dlow)
                    {
                        // Re-queried right before the count check, so the count reflects the
                        // tagged objects present now rather than at Start.
                        plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                        if (plc.dinos.Length >= 0 && plc.dinos.Length < max)
                        {
                            // The sentinel means an empty array, or one holding only objects at
                            // the marker itself, leaves md at 99999 and passes the 8-unit test.
                            md = 99999;
                            for (int i = 0; i < plc.dinos.Length; i++)
                            {
                                d = Vector3.Distance(plc.dinos[i].transform.position, transform.position);
                                // Distances of 0.001 or less are skipped, so an object sitting
                                // exactly on the marker is not treated as a neighbour.
                                if (d > 0.001f)
                                {
                                    if (d < md)
                                    {
                                        md = d;
                                    }
                                }
                            }
                            // Example: a nearest tagged object 12 units away gives md 12 and the
                            // bot spawns, while one at 5 units blocks it.
                            if (md > 8)
                            {
                                // Spawns half a unit above the marker facing a random whole-degree
                                // yaw; Random.Range(0, 359) with ints gives 0 to 358.
                                g = Instantiate(Resources.Load("BotChicken") as GameObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(new Vector3(0, Random.Range(0, 359), 0))) as GameObject;
                                // Find runs at spawn time, so a missing "_SnakeBots" object throws
                                // here after the bot has already been created.
                                g.transform.SetParent(GameObject.Find("_SnakeBots").transform);
                                // Setting the name drops the "(Clone)" suffix that Instantiate
                                // adds.
                                g.name = "BotChicken";
                                plc.dinos = null;
                                // Refreshes the shared array after the spawn so PlayerController
                                // sees the scene as it is now.
                                plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                            }
                        }
                    }
                }
                // Same checks as above, with the "BotFox" prefab.
                if (rnd == 3)
                {
                    d = Vector3.Distance(pl.position, transform.position);
                    if (d < dhi && d > dlow)
                    {
                        plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                        if (plc.dinos.Length >= 0 && plc.dinos.Length < max)
                        {
                            md = 99999;
                            for (int i = 0; i < plc.dinos.Length; i++)
                            {
                                d = Vector3.Distance(plc.dinos[i].transform.position, transform.position);
                                if (d > 0.001f)
                                {
                                    if (d < md)
                                    {
                                        md = d;
                                    }
                                }
                            }
                            if (md > 8)
                            {
                                g = Instantiate(Resources.Load("BotFox") as GameObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(new Vector3(0, Random.Range(0, 359), 0))) as GameObject;
                                g.transform.SetParent(GameObject.Find("_SnakeBots").transform);
                                g.name = "BotFox";
                                plc.dinos = null;
                                plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                            }
                        }
                    }
                }
                // Same checks, with the "BotRabbit" prefab.
                if (rnd == 4)
                {
                    d = Vector3.Distance(pl.position, transform.position);
                    if (d < dhi && d > dlow)
                    {
                        plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                        if (plc.dinos.Length >= 0 && plc.dinos.Length < max)
                        {
                            md = 99999;
                            for (int i = 0; i < plc.dinos.Length; i++)
                            {
                                d = Vector3.Distance(plc.dinos[i].transform.position, transform.position);
                                if (d > 0.001f)
                                {
                                    if (d < md)
                                    {
                                        md = d;
                                    }
                                }
                            }
                            if (md > 8)
                            {
                                g = Instantiate(Resources.Load("BotRabbit") as GameObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(new Vector3(0, Random.Range(0, 359), 0))) as GameObject;
                                g.transform.SetParent(GameObject.Find("_SnakeBots").transform);
                                g.name = "BotRabbit";
                                plc.dinos = null;
                                plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                            }
                        }
                    }
                }
                // Same checks, with the "BotRat" prefab.
                if (rnd == 5)
                {
                    d = Vector3.Distance(pl.position, transform.position);
                    if (d < dhi && d > dlow)
                    {
                        plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                        if (plc.dinos.Length >= 0 && plc.dinos.Length < max)
                        {

                            md = 99999;
                            for (int i = 0; i < plc.dinos.Length; i++)
                            {
                                d = Vector3.Distance(plc.dinos[i].transform.position, transform.position);
                                if (d > 0.001f)
                                {
                                    if (d < md)
                                    {
                                        md = d;
                                    }
                                }
                            }
                            if (md > 8)
                            {
                                g = Instantiate(Resources.Load("BotRat") as GameObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(new Vector3(0, Random.Range(0, 359), 0))) as GameObject;
                                g.transform.SetParent(GameObject.Find("_SnakeBots").transform);
                                g.name = "BotRat";
                                plc.dinos = null;
                                plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                            }
                        }
                    }
                }
                // Same checks, with the "BotSnake" prefab; the value 6 has no branch.
                if (rnd == 7)
                {
                    d = Vector3.Distance(pl.position, transform.position);
                    if (d < dhi && d > dlow)
                    {
                        plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                        if (plc.dinos.Length >= 0 && plc.dinos.Length < max)
                        {
                            md = 99999;
                            for (int i = 0; i < plc.dinos.Length; i++)
                            {
                                d = Vector3.Distance(plc.dinos[i].transform.position, transform.position);
                                if (d > 0.001f)
                                {
                                    if (d < md)
                                    {
                                        md = d;
                                    }
                                }
                            }
                            if (md > 8)
                            {
                                g = Instantiate(Resources.Load("BotSnake") as GameObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(new Vector3(0, Random.Range(0, 359), 0))) as GameObject;
                                g.transform.SetParent(GameObject.Find("_SnakeBots").transform);
                                g.name = "BotSnake";
                                plc.dinos = null;
                                plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                            }
                        }
                    }
                }
                // Same checks, with the "BotWolf" prefab, the last value handled.
                if (rnd == 8)
                {
                    d = Vector3.Distance(pl.position, transform.position);
                    if (d < dhi && d > dlow)
                    {
                        plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                        if (plc.dinos.Length >= 0 && plc.dinos.Length < max)
                        {
                            md = 99999;
                            for (int i = 0; i < plc.dinos.Length; i++)
                            {
                                d = Vector3.Distance(plc.dinos[i].transform.position, transform.position);
                                if (d > 0.001f)
                                {
                                    if (d < md)
                                    {
                                        md = d;
                                    }
                                }
                            }
                            if (md > 8)
                            {
                                g = Instantiate(Resources.Load("BotWolf") as GameObject, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(new Vector3(0, Random.Range(0, 359), 0))) as GameObject;
                                g.transform.SetParent(GameObject.Find("_SnakeBots").transform);
                                g.name = "BotWolf";
                                plc.dinos = null;
                                plc.dinos = GameObject.FindGameObjectsWithTag("dino");
                            }
                        }
                    }
                }
            }
        }
    }
}
