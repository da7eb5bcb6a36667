/*
 * Runs a drone that, once SetUAV is called, lives for its battery time, drifts between random
 * points inside a rectangle from the enemy manager, and shoots a current enemy. It targets the
 * enemy with the highest health, damages it at most every 0.1 s, and draws a beam from its muzzle
 * to that enemy. It takes over the scene's shared "UAVBar" progress bar to show remaining battery
 * and releases the bar before destroying itself.
 */
using UnityEngine;

public class UAV : MonoBehaviour {
    private float spawnTime;
    public float battery;
    public float damage;
    Enemy target;
    public GameObject turret;
    public LineRenderer lineRenderer;
    public GameObject LineRendererPrefab;
    public Transform Muzzle;
    private Vector3 targetPosition;
    public GameObject LifeBar;
    dfProgressBar lifeBarValues;
    public GameManager gameManager;
    public Transform TopLeft;
    public Transform BotRight;
    private float startTime;
    private float journeyLength;
    /// <summary>
    /// Starting values in the past let the first shot and target search happen without waiting.
    /// </summary>
    private float lastShotTime = -5;
    float frequency = 0.1f;
    float lastTargetCheckTime = -2; 
    /// <summary>
    /// Used without deltaTime, so movement speed depends on frame rate.
    /// </summary>
    float speed = 0.01f;
    float smooth = 5;
	
    public void SetUAV(GameClasses.Special thisUAV, GameManager _gameManager, float specialDamage)
    {
        spawnTime = Time.time;
        battery = thisUAV.effectLength;
        damage = specialDamage;
        gameManager = _gameManager;
        TopLeft = _gameManager.enemyManager.UAVTopLeft;
        BotRight = _gameManager.enemyManager.UAVBotRight;
        // The first leg heads to the spawn marker; later legs are random points.
        targetPosition = _gameManager.enemyManager.UAVSpawn.transform.position;
        LifeBar = GameObject.Find("UAVBar");
        lifeBarValues = LifeBar.GetComponent<dfProgressBar>();
        lifeBarValues.enabled = true;
        // Pins the shared bar to this UAV, so a later UAV takes the bar over.
        LifeBar.GetComponent<dfFollowObject>().attach = this.gameObject;
        LifeBar.GetComponent<dfFollowObject>().enabled = true;
        GameObject lr = Instantiate(LineRendererPrefab) as GameObject; 
        lineRenderer = lr.GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Seconds of battery left, shown as a percentage; for example, battery 10 after 4 s gives
        // 60.
        float lifeBarCurrent = battery - (Time.time - spawnTime);
        lifeBarValues.Value = lifeBarCurrent * (100 / battery);
        if (lifeBarCurrent < 0.0f)
        {
            // The shared bar is released only while this UAV still owns it.
            if (LifeBar.GetComponent<dfFollowObject>().attach == this.gameObject)
            {
                lifeBarValues.enabled = false;
                LifeBar.GetComponent<dfFollowObject>().enabled = false;
                LifeBar.GetComponent<dfFollowObject>().attach = null;
            }
            // Destroy is deferred to the end of the frame, so the rest of Update still runs once
            // after this.
            gameManager.prefabPoolManager.SpawnExplosion(string.Empty, transform.position);
            Destroy(lineRenderer.gameObject);
            Destroy(this.gameObject);
        }
        if (target == null || target.gameObject.activeInHierarchy == false)
        {
            // Retargets at most twice a second while the UAV has no live target.
            if (lastTargetCheckTime + 0.5f < Time.time)
            {
                GetTarget();
            }
        }

        if (target != null && target.gameObject.activeInHierarchy == true && lastShotTime + frequency < Time.time)
        {
            Fire();
        }

        if (target == null || target.gameObject.activeInHierarchy == false)
        {
            if (lineRenderer != null && lineRenderer.gameObject.activeInHierarchy == true)
            {
                lineRenderer.gameObject.SetActive(false);
            }
        }
        else if (target.gameObject.activeInHierarchy == true)
        {
            if (lineRenderer != null && lineRenderer.gameObject.activeInHierarchy == false)
            {
                lineRenderer.gameObject.SetActive(true);
            }
        }
        MoveUnit();
        if (Vector3.Distance(transform.position, targetPosition) < 0.05f)
        {
            GetRandomPosition(); 
        }
    }

    void GetRandomPosition()
    {
        // Picks a point anywhere inside the rectangle spanned by the two corner markers, keeping
        // the current z.
        targetPosition = new Vector3(Random.Range(BotRight.position.x, TopLeft.position.x), Random.Range(BotRight.position.y, TopLeft.position.y), transform.position.z);
        startTime = Time.time;
        journeyLength = Vector3.Distance(transform.position, targetPosition);
    }

    void MoveUnit()
    {
        float distCovered = (Time.time - startTime) * speed;
        float fractionOfJourney = distCovered / journeyLength;
        // The lerp fraction grows with time since the leg started, so the UAV eases in faster the
        // longer a leg lasts.
        transform.position = Vector3.Lerp(transform.position, targetPosition, fractionOfJourney);

        lineRenderer.SetPosition(0, new Vector3(Muzzle.transform.position.x, Muzzle.transform.position.y, -0.001f));
        if (target != null && target.gameObject.activeInHierarchy == true)
        {
            lineRenderer.SetPosition(1, new Vector3(target.transform.position.x, target.transform.position.y, -0.001f));
            Vector3 direction = target.transform.position - turret.transform.position;
            turret.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg)));
        }
    }

    void GetTarget()
    {
        // Stamped even when no enemies exist, so the next search still waits 0.5 s.
        lastTargetCheckTime = Time.time; 
        if (gameManager.enemyManager.CurrentEnemies.Count == 0)
        {
            return;
        }
        Enemy preferedEnemy = null;
        foreach (GameObject go in gameManager.enemyManager.CurrentEnemies)
        {
            if (preferedEnemy == null)
            {
                preferedEnemy = go.GetComponent<Enemy>();
                continue;
            }

            Enemy tempEnemy = go.GetComponent<Enemy>();
            // Keeps the highest-health enemy; ties keep the earlier one in the list.
            if (tempEnemy.thisUnit.health > preferedEnemy.thisUnit.health)
            {
                preferedEnemy = tempEnemy;
            }
        }
        if (preferedEnemy != null)
        {
            target = preferedEnemy;
        }
    }

    void Fire()
    {
        if (target.gameObject.activeInHierarchy == true)
        {
            target.GetDamage(damage); 
        }
        // Stamped even if the target went inactive, so the 0.1 s spacing holds.
        lastShotTime = Time.time;
    }
}
