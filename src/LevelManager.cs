using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level manager.
/// 
/// Creates an endless level layout.
/// </summary>
public class LevelManager : MonoBehaviour
{
    //Variables
    /** Minimum gap distance. */
    private float minGapDistance = 3.5f;
    /** Maximum gap distance. */
    private float maxGapDistance = 7;
    /** Maximum height. */
    private float maxHeight = 2.5f;
    /** Maximum depth. */
    private float maxDepth = -2.5f;
    /** Max speed of the scroller. */
    private float maxSpeed = 30f;
    /** Minimum speed of the scroller. */
    private float minSpeed = 10f;
    /** Current scroll speed. */
    private float scrollSpeed = 10f;
    /** First building. */
    public GameObject startBuilding;
    /** New building. */
    public Transform newBuilding;
    /** Player. */
    public Transform player;
    /** Follow Camera. */
    public SmoothPlatformFollow followCamera;
    /** Building prefabs. */
    public GameObject[] buildingPrefabs;
    /** All elements. */
    private List<GameObject> allElements = new List<GameObject>();
    /** Active elements. */
    private List<GameObject> activeElements = new List<GameObject>();
    /** Non active elements. */
    private List<GameObject> nonActiveElements = new List<GameObject>();
    /** Middle Scrolling middle. */
    public Transform[] scrollingMiddle;
    /** Scrolling back. */
    public Transform[] scrollingBack;
    /** Screen Left position. */
    private float screenLeftPosition;
    /** Scroll step of middle scroller. */
    private float middleScrollStep;
    /** Scroll step of back scroller. */
    private float backScrollStep;
    /** Player animaator. */
    private Animator playerAnimator;
    /** Last building. */
    private Building lastBuilding;
    /** Paused. */
    [HideInInspector]
    public bool paused;


    /// <summary>
    /// Gets the speed.
    /// 
    /// Used in Player for animations and fx.
    /// </summary>
    /// <returns>The speed.</returns>
    public float GetSpeed()
    {
        return scrollSpeed;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Restart below clears this again at the end of Start.
        paused = true;
        
        SetBackground();
        CreateBuildings();
		
        Restart();
    }

    /// <summary>
    /// Restart this instance.
    /// 
    /// Resets the scroll speed, removes all active objects, moves starting building
    /// to inital point and resets player position, camera position.
    /// </summary>
    public void Restart()
    {
        // The start building is not pooled. It is moved and hidden on its own in SrollLevel.
        startBuilding.transform.position = new Vector3(-10, -1.5f);
        startBuilding.SetActive(true);
        lastBuilding = startBuilding.GetComponent<Building>();
        // The spawn marker begins at x = 0, so the first scroll frame moves it to x ≤ 0 and places
        // the first pooled building at once.
        newBuilding.position = Vector3.zero;

        player.position = new Vector3(-5.8f, -1f);
        playerAnimator = player.GetComponent<Animator>();
        playerAnimator.speed = 1;
        playerAnimator.SetTrigger("Reset");
        followCamera.ResetCamera();
        // This returns every pooled building to allElements, deactivated, before the new run.
        ClearLists();

        scrollSpeed = minSpeed;
        paused = false;
    }

    /// <summary>
    /// Games the over.
    /// 
    /// Pauzes the level and stops following the player.
    /// </summary>
    public void GameOver()
    {
        paused = true;
        followCamera.StopFollow();
    }

    /// <summary>
    /// Sets the background.
    /// 
    /// Positions the two background images offscreen in initial position. /// </summary>
    void SetBackground()
    {
        // This is the world x of the camera's left edge, which is the anchor for every background
        // copy.
        screenLeftPosition = Camera.main.ViewportToWorldPoint(Vector3.zero).x;

        // Only the first image's width is measured, so all images in a layer are assumed equally
        // wide. Subtracting 0.05 makes neighbouring copies overlap by 0.05 units instead of
        // meeting edge to edge.
        if (scrollingMiddle.Length > 0)
        {
            // get the width of the background by sensing the spriterenderer bounds
            middleScrollStep = scrollingMiddle[0].GetComponent<Renderer>().bounds.size.x - 0.05f;

            // position offscreen 
            for (int i = 0; i < scrollingMiddle.Length; i++)
            {
                Vector3 pos = scrollingMiddle[i].position;
                // Copies are laid side by side from the left edge. With edge -9 and step 20 they
                // sit at -9 and 11.
                pos.x = screenLeftPosition + (middleScrollStep * i);
                scrollingMiddle[i].position = pos;
            }
        }

        if (scrollingBack.Length > 0)
        {
            // get the width of the background by sensing the spriterenderer bounds
            backScrollStep = scrollingBack[0].GetComponent<Renderer>().bounds.size.x - 0.05f;

            // position offscreen 
            for (int i = 0; i < scrollingBack.Length; i++)
            {
                Vector3 pos = scrollingBack[i].position;
                pos.x = screenLeftPosition + (backScrollStep * i);
                scrollingBack[i].position = pos;
            }
        }
    }

    /// <summary>
    /// Creates the buildings.
    /// 
    /// Instantiates all buildings and names them, deactavates them and adds them to the List.
    /// </summary>
    void CreateBuildings()
    {
        lastBuilding = startBuilding.GetComponent<Building>();
        for(int i = 0; i < buildingPrefabs.Length; i++)
        {
            GameObject building = Instantiate(buildingPrefabs[i]);
            building.name = "building_" + i;
            allElements.Add(building);
            building.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the lists.
    /// 
    /// Gets the buildings from the Active and Nonactive Lists into the allElments list.
    /// Clears the former two, then deactivates all buildings.</summary>
    void ClearLists()
    {
        foreach (var item in activeElements)
            allElements.Add(item);
        foreach (var item in nonActiveElements)
            allElements.Add(item);
        activeElements.Clear();
        nonActiveElements.Clear();
        foreach (var item in allElements)
            item.SetActive(false);
    }
    
    /// <summary>
    /// Update this instance.
    /// 
    /// If the level is not paused scrolls the level and the background.
    /// </summary>
    void Update()
    {
		if(!paused)
		{
			SrollLevel();
			ScrollBackground();
		}
    }

    /// <summary>
    /// Scrolls the background.
    /// 
    /// Moves the middle and back layers to the left at a fraction of the scroll speed,
    /// wrapping each image around once it has left the screen.
    /// </summary>
    void ScrollBackground()
    {
        foreach (Transform item in scrollingMiddle)
        {
            item.Translate(Time.deltaTime * -scrollSpeed * 0.3f, 0, 0);
            // An image that is a full step past the left edge jumps forward two steps. This
            // assumes two copies per layer: with edge -9 and step 20 it jumps from ≤ -29 to ≤ 11.
            if (item.position.x <= screenLeftPosition - middleScrollStep)
            {
                Vector3 pos = item.position;
                pos.x += middleScrollStep * 2;
                item.position = pos;
            }
        }

        foreach (Transform item in scrollingBack)
        {
            // The back layer moves at 0.15 of the scroll speed, the slowest of all layers.
            item.Translate(Time.deltaTime * -scrollSpeed * 0.15f, 0, 0);
            if (item.position.x <= screenLeftPosition - backScrollStep)
            {
                Vector3 pos = item.position;
                pos.x += backScrollStep * 2;
                item.position = pos;
            }
        }
    }

    /// <summary>
    /// Scrolls the level.
    /// 
    /// Adds to the distance, then speeds up scroller while it is below the max speed.
    /// For all active elements translates the scroller up to speed into the left direction.
    /// Checks if the element's with in the non active fill.
    /// 
    /// If the first building was created scroll it, deactivate it when out of the screen.
    /// 
    /// Scroll the last created building, if it has passed the screen edge in player's direction,
    /// create new building.
    /// </summary>
    void SrollLevel()
    {
        if (scrollSpeed < maxSpeed)
        {
            // Speed grows by 0.5 per second, so going from 10 to 30 takes about 40 seconds. The
            // check comes before the add, so one frame can overshoot 30 slightly.
            scrollSpeed += Time.deltaTime / 2;
        }
        // Distance is counted in world units scrolled.
        GameManager.instance.distance += Time.deltaTime * scrollSpeed;

        foreach (GameObject item in activeElements)
        {
            item.transform.Translate(Time.deltaTime * -scrollSpeed, 0, 0);
            
            // Buildings past x = -100 are only queued here. activeElements is being enumerated, so
            // removing from it inside this loop would throw. LateUpdate does the removal.
            if (item.transform.position.x < -100)
            {
                nonActiveElements.Add(item);
            }    
        }

        if (startBuilding.activeSelf)
        {
            startBuilding.transform.Translate(Time.deltaTime * -scrollSpeed, 0, 0);
            if (startBuilding.transform.position.x < -50)
            {
                startBuilding.SetActive(false);
            }
        }

        // building move
        newBuilding.Translate(Time.deltaTime * -scrollSpeed, 0, 0);
        // newBuilding marks where the last building was placed. A new one is spawned once that
        // mark scrolls to x ≤ 0.
        if (newBuilding.position.x <= 0)
        {
            CreateNewBuilding();
        }
    }

    /// <summary>
    /// Creates the new building.
    /// 
    /// Uses the last building to position the new one.
    /// Generates position, chooses one from the list and passes it to the active list.
    /// Cleans up.
    /// </summary>
    void CreateNewBuilding()
    {
        Vector3 position = Vector3.zero;        
        // The next x is the last building's width plus a gap, measured from x = 0 and not from the
        // last building's position.
        position.x = lastBuilding.width;
        float rand = Random.Range(minGapDistance, maxGapDistance);
        // The gap scales with speed: 3.5–7 at speed 10, 7–14 at 20, and 10.5–21 at 30. For
        // example, width 12 with a rolled 5 at speed 20 gives x = 12 + 10 = 22.
        rand *= scrollSpeed / 10;
        position.x += rand;
        position.y = lastBuilding.gameObject.transform.position.y;
        // Each height is the previous one plus a value from -2.5 to 2.5, so nothing bounds the
        // height over many buildings.
        position.y +=  Random.Range(maxDepth, maxHeight);
        newBuilding.position = position;

        // The int Range excludes its upper end. An empty pool gives index 0, and allElements[0]
        // then throws, so the pool must hold more buildings than can be active before x = -100
        // frees them.
        int ind = Random.Range(0, allElements.Count);
        GameObject building = allElements[ind];
        // Taking the building out of the pool stops it from being picked again while it is on
        // screen.
        allElements.RemoveAt(ind);
        building.transform.position = position;
        activeElements.Add(building);
        building.SetActive(true);
        
        lastBuilding = building.GetComponent<Building>();
        lastBuilding.Reset();
    }

    /// <summary>
    /// Lates the update.
    /// 
    /// After current frame, do clean up for nonactive lists.
    /// </summary>
    void LateUpdate()
    {
        foreach (var item in nonActiveElements)
        {
            // This is the deferred removal from SrollLevel. The building goes back to the pool
            // hidden.
            activeElements.Remove(item);
            allElements.Add(item);
            item.SetActive(false);
        }
        nonActiveElements.Clear();
    }

    /// <summary>
    /// Slows the down.
    /// 
    /// Called if the player has crashed into a box.
    /// </summary>
    public void SlowDown()
    {
        // Each box hit costs 10 speed, never going below the minimum: 25 becomes 15, and 14
        // becomes 10.
        scrollSpeed -= 10;
        if (scrollSpeed < minSpeed)
        {
            scrollSpeed = minSpeed;
        }
    }
}
