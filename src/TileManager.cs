/*
 * Builds an endless three-lane track of tile rows flanked by wall pieces, keeping 25 rows alive.
 * Start lays rows from z 0, the first 10 without opponents. Update adds a row at spawnZ and drops
 * the oldest once the player passes a threshold. Every 15th row gets coloured spotlights, and
 * their colour becomes the player's zone when the player enters that stretch. Other rows may carry
 * up to two opponents, spaced by the player's speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public GameObject[] tilePrefabs;
    public GameObject[] wallPrefabs;
    public GameObject[] opponentPrefabs;
    public Light[] spotLightPrefabs;
    private GameObject currSpawnedOpp;
    public float tileLength;
    private float spawnZ, safeZone;
    public int tilesNumber;
    private int emptyTilesNum, opponentSpacing, colorZoneSpacing;
    private Transform playerTransform;
    /// <summary>
    /// The three lists stay in step: index i in each holds the same row, oldest first.
    /// </summary>
    private List<GameObject> activeMiddleTiles, activeRightTiles, activeLeftTiles;
    /// <summary>
    /// Keys are row z values, multiples of 375 with the defaults.
    /// </summary>
    private Dictionary<int, SceneControls.Zone> activeColorZones;
    private List<GameObject> eastWall, westWall;
    private float wallX, wallY, wallWidth, wallHeight;
    private int laneSize;
    // Start is called before the first frame update
    void Start()
    {
        laneSize = PlayerControls.laneWidth;
        tileLength = PlayerControls.laneWidth;
        spawnZ = 0.00f;
        // With tile length 25 this is 50, so a row is dropped only once the player is more than
        // two tiles past it.
        safeZone = 2 * tileLength;
        tilesNumber = 25;
        emptyTilesNum = 10;
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        wallWidth = 15.0f;
        wallHeight = 5;
        // With lane width 25 and wall width 15 this is 37.5 + 7.5 = 45, placing the walls at x =
        // ±45.
        wallX = 1.5f * laneSize + 0.5f * wallWidth;
        wallY = wallHeight * 0.5f;
        opponentSpacing = (int) (PlayerControls.initSpinSpeed / tileLength) * 4;
        colorZoneSpacing = 14;
        activeMiddleTiles = new List<GameObject>();
        activeRightTiles = new List<GameObject>();
        activeLeftTiles = new List<GameObject>();
        activeColorZones = new Dictionary<int, SceneControls.Zone>();
        eastWall = new List<GameObject>();
        westWall = new List<GameObject>();
        for (int i = 0; i < tilesNumber; i++)
        {
            if (i < emptyTilesNum)
                SpawnTile(0);
            else
                SpawnTile();
            SpawnWall();
            spawnZ += tileLength;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // After Start, spawnZ is 625, so the first new row comes once the player passes z 50; each
        // added row moves the threshold 25 further, and at most one row is added per frame.
        if (playerTransform.position.z - safeZone > (spawnZ - tilesNumber * tileLength)){
            SpawnTile();
            SpawnWall();
            spawnZ += tileLength;
            DeleteTiles();
            DeleteWallBricks();
        }
        // Maps z to its 15-row stretch and that stretch's starting z: z 400 is row 16, stretch 1,
        // key 375.
        int zoneIndex = (int)(playerTransform.position.z / tileLength) / (colorZoneSpacing + 1);
        try{
            if(activeColorZones.ContainsKey(zoneIndex * (int) tileLength * (colorZoneSpacing + 1))){
                SceneControls.ChangeZone(activeColorZones[zoneIndex * (int) tileLength * (colorZoneSpacing + 1)]);
                // Removing the key makes each zone change fire once, on first entering its
                // stretch.
                activeColorZones.Remove(zoneIndex * (int) tileLength * (colorZoneSpacing + 1));
            }
        }catch (KeyNotFoundException){

        }
    }

    private void SpawnWall()
    {
        GameObject wallE = Instantiate(wallPrefabs[0]);
        GameObject wallW = Instantiate(wallPrefabs[1]);
        wallE.transform.SetParent(transform);
        wallW.transform.SetParent(transform);
        wallE.transform.position = new Vector3(wallX, wallY, spawnZ);
        wallW.transform.position = new Vector3(-wallX, wallY, spawnZ);
        eastWall.Add(wallE);
        westWall.Add(wallW);
    }

    private void DeleteWallBricks(){
        // One wall pair goes per row, keeping these lists as long as the tile lists.
        Destroy(eastWall[0]);
        Destroy(westWall[0]);
        eastWall.RemoveAt(0);
        westWall.RemoveAt(0);
    }
    private void SpawnTile(int opponentNum= -1)
    {
        GameObject tileL = Instantiate(tilePrefabs[0]);
        GameObject tileM = Instantiate(tilePrefabs[1]);
        GameObject tileR = Instantiate(tilePrefabs[2]);
        tileL.transform.SetParent(transform);
        tileM.transform.SetParent(transform);
        tileR.transform.SetParent(transform);
        tileL.transform.position = new Vector3(-laneSize, 0, spawnZ);
        tileM.transform.position = Vector3.forward * spawnZ;
        tileR.transform.position = new Vector3(laneSize, 0, spawnZ);
        
        // spawnZ is a multiple of 25, so this picks every 15th row: z 0, 375, 750 and so on.
        if (((int) spawnZ / tileLength) % (colorZoneSpacing + 1) == 0)
        {
            // One light prefab serves all three lanes, so the whole row shows one colour.
            int randL = Random.Range(0, 3);
            Light zoneSpawnedL = Instantiate(spotLightPrefabs[randL]);
            Light zoneSpawnedM = Instantiate(spotLightPrefabs[randL]);
            Light zoneSpawnedR = Instantiate(spotLightPrefabs[randL]);
            SceneControls.Zone zone = SceneControls.Zone.RED;
            // The zone comes from the light's channel that equals 1, defaulting to RED if none
            // does.
            if (zoneSpawnedL.color.r == 1)
                zone = SceneControls.Zone.RED;
            else if (zoneSpawnedL.color.g == 1)
                zone = SceneControls.Zone.GREEN;
            else if(zoneSpawnedL.color.b == 1)
                zone = SceneControls.Zone.BLUE;
            // spawnZ only grows, so Add never meets an existing key.
            activeColorZones.Add((int) spawnZ, zone);
            zoneSpawnedL.transform.SetParent(tileL.transform);
            zoneSpawnedM.transform.SetParent(tileM.transform);
            zoneSpawnedR.transform.SetParent(tileR.transform);
            zoneSpawnedL.transform.position = new Vector3(-laneSize, 15, spawnZ);
            zoneSpawnedM.transform.position = new Vector3(0, 15, spawnZ);
            zoneSpawnedR.transform.position = new Vector3(laneSize, 15, spawnZ);
        }
        // At spinSpeed 50 this is 8, so opponents go on rows whose z is a multiple of 9; as 9 and
        // 25 share no factor, that is every 9th row (z 225, 450). At speed 100 it is every 17th
        // row.
        opponentSpacing = (int)(PlayerControls.spinSpeed / tileLength) * 4;
        // opponentNum is -1 only for rows spawned without an argument; rows whose left tile has a
        // child, such as a zone light, are skipped.
        if ((int)spawnZ % (opponentSpacing + 1) == 0 && opponentNum == -1 && tileL.transform.childCount == 0)
        {
            opponentNum = Random.Range(0, 3);
            int lastPos = -1;
            while(opponentNum > 0){
                int oppColorNum = Random.Range(0, 3);
                if(lastPos == -1)
                    lastPos = Random.Range(0, 3);
                else{
                    // The second lane is drawn from the two lanes other than the first, so two
                    // opponents never share a lane: after 0 comes 1 or 2, after 1 comes 0 or 2,
                    // and after 2 comes 0 or 1.
                    switch(lastPos){
                        case 0: 
                            lastPos = Random.Range(1,3);
                            break;
                        case 1:
                            lastPos = Random.Range(0, 2);
                            if(lastPos == 1) lastPos = 2;
                            break;
                        default:
                            lastPos = Random.Range(0,2);
                            break;
                    }
                }
                switch (lastPos){
                    case 0:
                        currSpawnedOpp = Instantiate(opponentPrefabs[oppColorNum]);
                        currSpawnedOpp.transform.SetParent(tileL.transform);
                        currSpawnedOpp.transform.position = new Vector3(-laneSize, 0, spawnZ);
                        break;
                    case 1:
                        currSpawnedOpp = Instantiate(opponentPrefabs[oppColorNum]);
                        currSpawnedOpp.transform.SetParent(tileM.transform);
                        currSpawnedOpp.transform.position = new Vector3(0, 0, spawnZ);
                        break;
                    default:
                        currSpawnedOpp = Instantiate(opponentPrefabs[oppColorNum]);
                        currSpawnedOpp.transform.SetParent(tileR.transform);
                        currSpawnedOpp.transform.position = new Vector3(laneSize, 0, spawnZ);
                        break;
                }
                opponentNum--;
            }
        }
        activeLeftTiles.Add(tileL);
        activeMiddleTiles.Add(tileM);
        activeRightTiles.Add(tileR);
    }

    private void DeleteTiles()
    {
        // Destroying a tile also destroys its child lights and opponents; after the removals,
        // index 0 is again the oldest row.
        Destroy(activeMiddleTiles[0]);
        Destroy(activeLeftTiles[0]);
        Destroy(activeRightTiles[0]);
        activeMiddleTiles.RemoveAt(0);
        activeRightTiles.RemoveAt(0);
        activeLeftTiles.RemoveAt(0);
    }
}
