using UnityEngine;
using System.Collections;

[System.Serializable]
public class baseManager : MonoBehaviour
{
    //base alliance and type
    public baseSide baseAlliance = baseSide.captured;
    public baseType baseAppliance = baseType.ground;

    //neighbour bases
    public int nodeID;
    public int[] nodesInReach;
    public GameObject[] pathsToNodesInReach;

    //population logic
    public int baseCapacity;
    public int baseStartingPopulation;
    public int baseCurrentPopulation;
    public float baseProductionSpeed = 1;
    private float breedFactor;

    public int totalSelectedUnit;

    public int baseFortification = 1;

    public float baseScaleCorrection = 1;

    //base states
    public bool isHalfSelected;
    public bool isDoubleSelected;
    public bool isHighlighted;
    public bool canCreateTroops;

    //show unit power after base was attacked
    public bool showPopulationAfterAttack;

    //counter
    public GameObject populationCounter;
    public GameObject capacityFullFlag;


    //selection objects
    public GameObject selectedUnitBubble;
    public GameObject selectedUnitCounter;

    //troops
    public GameObject troops;

    //good retreat logic
    public bool goodRetreatBonus;
    private float goodRetreatTimer = 2f;

    private bool showPopulationAfterAttackFlag = true;


    //material for base not being captured by player
    public Material[] neutralBaseMeterial;

    //material for bases captured by player
    public Material[] capturedBaseMeterial;

    //material for bases captured by enemy ai
    public Material[] enemyBaseMeterial;

    public Material[] outlanderBaseMeterial;

    public virtual void Awake()
    {

        switch (baseAlliance)
        {
            //captured by player
            case baseSide.captured:

                //resetting total selected units
                totalSelectedUnit = 0;

                // Setting r, g and b to 1 resets the selection tint; each channel is written on
                // its own, so the earlier writes carry over.
                var color = GetComponent<Renderer>().material.color;
                color.r = 1f;
                GetComponent<Renderer>().material.color = color;

                var color2 = GetComponent<Renderer>().material.color;
                color2.g = 1f;
                GetComponent<Renderer>().material.color = color2;

                var color3 = GetComponent<Renderer>().material.color;
                color3.b = 1f;
                GetComponent<Renderer>().material.color = color3;

                //deactivating selection objects
                selectedUnitBubble.SetActive(false);
                selectedUnitCounter.SetActive(false);

                //setting population at start to what is user determined
                baseCurrentPopulation = baseStartingPopulation;

                //setting texture by appliance
                switch (baseAppliance)
                {
                    case baseType.ground:
                        name = "__PlayerGroundBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = capturedBaseMeterial[0];
                        break;

                    case baseType.aerial:
                        name = "__PlayerAerialBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = capturedBaseMeterial[1];
                        break;
                }

                break;


            //not captured by any force
            case baseSide.neutral:

                //setting population at start to what is user determined
                baseCurrentPopulation = baseStartingPopulation;

                //setting texture by appliance
                switch (baseAppliance)
                {
                    case baseType.ground:
                        name = "__NeutralGroundBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = neutralBaseMeterial[0];
                        break;

                    case baseType.aerial:
                        name = "__NeutralAerialBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = neutralBaseMeterial[1];
                        break;
                }

                break;

            //captured by AI
            case baseSide.enemy:

                baseCurrentPopulation = baseStartingPopulation;

                //setting texture by appliance
                switch (baseAppliance)
                {
                    case baseType.ground:
                        name = "__EnemyGroundBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = enemyBaseMeterial[0];
                        break;

                    case baseType.aerial:
                        name = "__EnemyAerialBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = enemyBaseMeterial[1];
                        break;
                }
                break;

            //captured by outlander
            case baseSide.outlander:

                baseCurrentPopulation = baseStartingPopulation;

                //setting texture by appliance
                switch (baseAppliance)
                {
                    case baseType.ground:
                        name = "__OutlanderGroundBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = outlanderBaseMeterial[0];
                        break;

                    case baseType.aerial:
                        name = "__OutlanderAerialBase_" + Random.Range(1, 1000);
                        GetComponent<Renderer>().material = outlanderBaseMeterial[1];
                        break;
                }
                break;
        }

        // This runs after the switch and overrides the material set there using the fortification
        // level, so those assignments matter only for the fortification levels this method skips.
        manageBaseMaterial();


    }

    public virtual void Start()
    {
        // Only aerial bases rebuild their reach list; ground bases keep the nodesInReach set in
        // the inspector.
        if (baseAppliance == baseType.aerial)
        {
            fillNodesInReachArray();
        }
    }

    //this function register bases near to aerial bases
    public virtual void fillNodesInReachArray()
    {
        var allBasesInMap = GameObject.FindGameObjectsWithTag("Base");
        var node_id = new System.Collections.Generic.List<int>();

        foreach (var _element in allBasesInMap)
        {
            // Compared as objects: the random name suffix from Awake can repeat between bases.
            if (_element != gameObject)
            {
                node_id.Add(((baseManager)_element.GetComponent(typeof(baseManager))).nodeID);
            }
        }

        nodesInReach = node_id.ToArray();

    }

    public virtual void Update()
    {

        manageBaseSizeBasedOnCapacity();

        switch (baseAlliance)
        {

            //captured by player
            case baseSide.captured:

                //base populations increase on time for each type separately
                increaseBasePopulation();


                updatePopulation();
                updateSelectionStatus();
                manageHighlight();

                if (canCreateTroops)
                {
                    manageTroops();
                }

                break;

            //not captured by anyone
            case baseSide.neutral:

                populationCounter.GetComponent<TextMesh>().text = baseCurrentPopulation.ToString();
                manageHighlight();

                break;

            //captured by AI
            case baseSide.enemy:

                //base populations increase on time for each type separately
                increaseBasePopulation();

                updatePopulation();
                manageHighlight();
                break;

            //captured by outlander
            case baseSide.outlander:

                //base populations increase on time for each type separately
                increaseBasePopulation();

                updatePopulation();
                manageHighlight();
                break;
        }
    }

    //base sizes
    public virtual void manageBaseSizeBasedOnCapacity()
    {
        // Capacity of 0 or less, or above 1000000, keeps the previous scale as it is.
        if (baseCapacity > 0 && baseCapacity <= 30)
        {
            transform.localScale = new Vector3(1.9f, 0.001f, 1.9f);
            populationCounter.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }

        else if (baseCapacity > 30 && baseCapacity <= 60)
        {
            transform.localScale = new Vector3(2.3f, 0.001f, 2.3f);
            populationCounter.transform.localScale = new Vector3(0.41f, 0.41f, 0.41f);
        }

        else if (baseCapacity > 60 && baseCapacity <= 100)
        {
            // Bigger bases get a smaller counter scale, which helps keep the text a similar size
            // on screen as a child of the growing base.
            transform.localScale = new Vector3(2.7f, 0.001f, 2.7f);
            populationCounter.transform.localScale = new Vector3(0.36f, 0.36f, 0.36f);
        }

        else if (baseCapacity > 100 && baseCapacity <= 1000000)
        {
            transform.localScale = new Vector3(3.1f, 0.001f, 3.1f);
            populationCounter.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
        }

        else
        {
            return;
        }

        // The scale correction applies to the band's scale set above.
        transform.localScale *= baseScaleCorrection;

    }

    //material set by alliance
    public virtual void manageBaseMaterial()
    {
        switch (baseAlliance)
        {
            case baseSide.captured:
                changeMaterial(capturedBaseMeterial);
                break;

            case baseSide.enemy:
                changeMaterial(enemyBaseMeterial);
                break;

            case baseSide.outlander:
                changeMaterial(outlanderBaseMeterial);
                break;

            case baseSide.neutral:
                changeMaterial(neutralBaseMeterial);
                break;
        }
    }

    //function to change meterial
    public virtual void changeMaterial(Material[] _baseMeterial)
    {
        // Material arrays are laid out as ground and aerial pairs per fortification level: 1 uses
        // indices 0 and 1, 2 uses 2 and 3, 3 uses 4 and 5, so each array needs 6 entries; any
        // other level leaves the material unchanged.
        switch (baseAppliance)
        {
            case baseType.ground:

                switch (baseFortification)
                {
                    case 1:
                        GetComponent<Renderer>().material = _baseMeterial[0];
                        break;
                    case 2:
                        GetComponent<Renderer>().material = _baseMeterial[2];
                        break;
                    case 3:
                        GetComponent<Renderer>().material = _baseMeterial[4];
                        break;
                }


                break;

            case baseType.aerial:

                switch (baseFortification)
                {
                    case 1:
                        GetComponent<Renderer>().material = _baseMeterial[1];
                        break;
                    case 2:
                        GetComponent<Renderer>().material = _baseMeterial[3];
                        break;
                    case 3:
                        GetComponent<Renderer>().material = _baseMeterial[5];
                        break;
                }


                break;

        }
    }

    //every second updating population by what is recived by increase over time
    public virtual void updatePopulation()
    {
        // A negative population is clamped up to 1, not 0, so the base always shows at least one
        // unit.
        if (baseCurrentPopulation < 0)
        {
            baseCurrentPopulation = 1;
        }

        //when base is attacked by enemy and attacking units fail to capture base - after that for the moment 3 seconds population after attack revealed
        //this revelation will be cleared if non of bases are selected
        if (showPopulationAfterAttack)
        {
            populationCounter.GetComponent<Renderer>().enabled = true;
            populationCounter.GetComponent<TextMesh>().text = baseCurrentPopulation.ToString();
            // The flag keeps only one hide coroutine running; without it a new 3 second timer
            // would start every frame while the attack display is on.
            if (showPopulationAfterAttackFlag)
            {
                StartCoroutine(deactiveShowingUnitsInsideBaseAfterAttack());
            }//if
        }//if

        else
        {
            populationCounter.GetComponent<Renderer>().enabled = false;
        }//else

        //if base is captured by player or the population is neutral population should be updated every second
        if (baseAlliance == baseSide.captured || baseAlliance == baseSide.neutral)
        {
            populationCounter.GetComponent<Renderer>().enabled = true;
            populationCounter.GetComponent<TextMesh>().text = baseCurrentPopulation.ToString();
        }//if

    }

    //function to lighten object periodically when highlight true 
    public virtual void manageHighlight()
    {

        if (isHighlighted)
        {
            //PingPong returns a value that goes from 0 to the second argument, and back to 0 - i want it to change alpha
            var alpha = 0.5f + Mathf.PingPong(Time.time / 1.2f, 0.5f);

            var _color = GetComponent<Renderer>().material.color;
            _color.a = alpha;

            GetComponent<Renderer>().material.color = _color;

        }
        else
        {
            //make sure it's back to full alpha value again
            var color = GetComponent<Renderer>().material.color;
            color.a = 1f;
            GetComponent<Renderer>().material.color = color;
        }
    }

    //if base is selected should manage base color and activate units display around base
    public virtual void updateSelectionStatus()
    {
        // Double selection zeroes green and half selection sets it to 0.5, tinting the base so the
        // two states can be told apart.
        if (isDoubleSelected)
        {
            var color = GetComponent<Renderer>().material.color;
            color.g = 0;
            GetComponent<Renderer>().material.color = color;
            selectedUnitBubble.SetActive(true);
            selectedUnitCounter.SetActive(true);
            selectedUnitCounter.GetComponent<TextMesh>().text = totalSelectedUnit.ToString();
        }
        else if (isHalfSelected)
        {
            var color = GetComponent<Renderer>().material.color;
            color.g = 0.5f;
            GetComponent<Renderer>().material.color = color;
            selectedUnitBubble.SetActive(true);
            selectedUnitCounter.SetActive(true);
            selectedUnitCounter.GetComponent<TextMesh>().text = totalSelectedUnit.ToString();


        }
        else if (!isDoubleSelected && !isHalfSelected)
        {
            //reseting color after selection
            var color = GetComponent<Renderer>().material.color;
            color.r = 1f;
            GetComponent<Renderer>().material.color = color;

            var color2 = GetComponent<Renderer>().material.color;
            color2.g = 1f;
            GetComponent<Renderer>().material.color = color2;

            var color3 = GetComponent<Renderer>().material.color;
            color3.b = 1f;
            GetComponent<Renderer>().material.color = color3;

            //deactivating unit display
            selectedUnitBubble.SetActive(false);
            selectedUnitCounter.SetActive(false);
        }
    }

    //increase base population over time up to base capacity
    public virtual void increaseBasePopulation()
    {
        // Neutral bases never grow, even though Update does not call this for them.
        if (baseAlliance == baseSide.neutral) { return; }

        // Growth stops at capacity and once the match is over; a population already above capacity
        // is left as is.
        if (baseCurrentPopulation < baseCapacity && !(gameManager.GameIsFinished)) 
        {
            // Production accumulates fractional progress; at speed 1 roughly one unit is added per
            // second, and the overshoot past 1 is discarded by the reset to 0.
            breedFactor += baseProductionSpeed * Time.deltaTime;
            if (breedFactor > 1)
            {
                baseCurrentPopulation++;
                breedFactor = 0;
            }//if
        }//if

    }//increaseBasePopulation

    //calculate number of units to be sent
    public virtual void getTotalSelectedUnits()
    {

        // When neither selection flag is set the previous total is kept.
        if (isDoubleSelected)
        {
            totalSelectedUnit = baseCurrentPopulation;
        } //if
        else if (isHalfSelected)
        {
            // Integer division rounds down, so a population of 7 sends 3 and a population of 1
            // sends 0.
            totalSelectedUnit = baseCurrentPopulation / 2;
        }//else

    }

    //function to create troops
    public virtual void manageTroops()
    {
        // Cleared first so that one request creates exactly one troop, even when no units are
        // selected.
        canCreateTroops = false;


        //player troop creation
        if (totalSelectedUnit > 0)
        {
            print("troops created");
            // The troop spawns at this base but reads its destination and start from the global
            // touch state, so that state must describe this send when canCreateTroops is set.
            var createTroopObj = (GameObject)Instantiate(troops, transform.position, Quaternion.Euler(new Vector3(000, 000, 000)));

            ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).destination = globalTouchManager.objectTapped.transform;
            ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).startPoint = globalTouchManager.selectedBase.transform;


            ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).troopAlliance = troopSide.player;

            ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).troopPower = totalSelectedUnit;

            //depending on base type determining troop type and specs

            switch (baseAppliance)
            {
                case baseType.ground:

                    createTroopObj.name = "PlayerGroundTroop_" + Random.Range(1, 10001);

                    ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).pathToFollow = getPath(globalTouchManager.objectTapped, globalTouchManager.selectedBase);
                    ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).speed = 1;
                    ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).troopAppliance = troopType.ground;

                    break;

                case baseType.aerial:

                    createTroopObj.name = "PlayerAerialTroop_" + Random.Range(1, 10001);

                    ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).speed = 2;
                    ((troopMover)createTroopObj.GetComponent(typeof(troopMover))).troopAppliance = troopType.aerial;

                    break;
            }

            //determining if number of units are all in squad to prepare good retreat bonus
            if (baseCurrentPopulation == totalSelectedUnit)
            {
                StartCoroutine(activateGoodRetreat());
            }//if

            // Subtracted after the equality check above, because the check needs the population
            // before the send.
            baseCurrentPopulation -= totalSelectedUnit;
        }//if

        else
        {
            print("there is no troop in the base. please wait a little ;)");
        }//else
    }

    //goodRetreatBonus will be true for goodRetreatTimer seconds
    public virtual IEnumerator activateGoodRetreat()
    {
        goodRetreatBonus = true;
        yield return new WaitForSeconds(goodRetreatTimer);
        goodRetreatBonus = false;

    }

    //find path to be passed to troops moving
    public virtual Transform getPath(GameObject _end, GameObject _start)
    {

        var start_id = ((baseManager)_start.GetComponent(typeof(baseManager))).nodeID;
        var end_id = ((baseManager)_end.GetComponent(typeof(baseManager))).nodeID;

        Transform path = null;

        // If several paths match, the last one wins; if none match the result is null.
        for (var i = 0; i < pathsToNodesInReach.Length; i++)
        {
            if (((pathManager)pathsToNodesInReach[i].GetComponent(typeof(pathManager))).fromNodeID == start_id && ((pathManager)pathsToNodesInReach[i].GetComponent(typeof(pathManager))).toNodeID == end_id)
            {
                path = pathsToNodesInReach[i].transform;
            }//if
        }//for

        return path;
    }

    /// <summary>
    /// Clears the attack display after 3 seconds and re-arms the flag so a later attack can start a
    /// new timer.
    /// </summary>
    public virtual IEnumerator deactiveShowingUnitsInsideBaseAfterAttack()
    {
        showPopulationAfterAttackFlag = false;
        yield return new WaitForSeconds(3f);
        showPopulationAfterAttack = false;
        showPopulationAfterAttackFlag = true;
    }

}
