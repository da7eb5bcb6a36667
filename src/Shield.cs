/*
 * Registers its object as an enemy each time it is enabled. It adds itself to
 * EnemyManager.CurrentEnemies, sets up its Enemy from the manager's data for its type, copies the
 * game's current speed modifier and shows the sprite. Destroy deactivates it and tells the
 * GameManager a deflector fell when its unit's special function is DeflectEnergy. OnDisable
 * removes it from CurrentEnemies, and gives the same deflector notice, only while its health is
 * above zero.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    private EnemyManager enemyManager;
    private GameManager gameManager;

    public void OnEnable()
    {
        SetShield();
    }

    public void SetShield()
    {
        enemyManager = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;

        enemyManager.CurrentEnemies.Add(this.gameObject);

        Enemy e = GetComponent<Enemy>();

        e.SetUnit(enemyManager.GetEnemy(e.myType), enemyManager, null);
        e.speedModifier = gameManager.currentSpeedModifier;

        GetComponent<Enemy>().sprite.SetActive(true);
    }

    public void Destroy()
    {
        gameObject.SetActive(false);

        if (GetComponent<Enemy>().thisUnit.specialFunction == EnemyManager.SpecialFunction.DeflectEnergy)
        {
            gameManager.DeflectorDestroyed();
        }
    }

    public virtual void OnDisable()
    {

        if (GetComponent<Enemy>().thisUnit.health > 0)
        {
            enemyManager.CurrentEnemies.Remove(this.gameObject);

            if (GetComponent<Enemy>().thisUnit.specialFunction == EnemyManager.SpecialFunction.DeflectEnergy)
            {
                gameManager.DeflectorDestroyed();
            }
        }
    }


}
