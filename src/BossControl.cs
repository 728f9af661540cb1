using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the boss health meter for whichever boss is the first child of this transform, as long as
/// state is advanced to 1 elsewhere.
/// </summary>
public class BossControl : MonoBehaviour
{
	
	void Start ()
    { //Deactivates the boss meter
	    healthBar.parent.gameObject.SetActive(false);
	}

    private float maxHp = 10f;
    private float currentHp;
    private Transform boss;
    public Transform healthBar;
    private Image healthMeter;
    public int state; //0 Deactivated, 1 has not initialized, 2 initializing, 3 has initialized
    private PlayerController pc;
    void Update()
    {
        if (state == 1)
        { // If the boss meter needs to activate...
            // Until a boss is parented here, state stays 1 and this check repeats every frame.
            if (transform.childCount > 0)
            {
                healthBar.parent.gameObject.SetActive(true);
                boss = transform.GetChild(0);
                pc = boss.GetComponent<PlayerController>();
                // maxHp is captured once at activation, so the meter shows hp relative to hp at
                // that moment.
                maxHp = pc.hp;
                currentHp = pc.hp;
                state = 2;
            }
        }else if (state == 2)
        {
            currentHp = pc.hp;
            if (healthBar)
            { //Update the meter
                // With hp 4 and maxHp 10, the bar's x scale is 0.4.
                healthBar.localScale = new Vector3(currentHp/maxHp,1,1);
                if (currentHp <= 0)
                {// stop updating the meter
                    healthBar.parent.gameObject.SetActive(false);
                    // State 3 stops further updates, so the meter stays hidden after the boss
                    // reaches 0 hp.
                    state = 3;
                }
            }
        }
    }
}
