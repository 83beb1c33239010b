/*
 * Connects an enemy's health and death to the RAIN AI's working memory and to the round's money
 * and elimination totals. Start moves the enemy under _Enemies and, after round 5, scales its
 * health by round. Update copies the current health into memory each frame and pays out once when
 * health reaches zero.
 */
using UnityEngine;
using RAIN.Core;

public class EnemyAIBridge : MonoBehaviour
{
    [HideInInspector] public AIRig aiRig;
    [SerializeField] private vp_DamageHandler damageHandler;
    private PersistantValues persistantValues;
    private RoundSummary roundSummary;
    private bool isDead;
    [SerializeField] private int maxEnemyHealth = 2;
    private bool comingBackFromGame;
    // Start is called before the first frame update
    void Start()
    {
        aiRig = GetComponentInChildren<AIRig>();
        damageHandler = GetComponent<vp_DamageHandler>();
        this.transform.parent = GameObject.Find("_Enemies").transform;
        roundSummary = GameObject.Find("_GameManager").GetComponent<RoundSummary>();
        persistantValues = GameObject.Find("_GameManager").GetComponent<PersistantValues>();
        if (GameObject.Find("_GameManager").GetComponent<PersistantValues>().CurrentPlayRound > 5)
        {
            // Health is the round divided by pi, kept within 0.01 to maxEnemyHealth: round 6 gives
            // about 1.91, and round 7 (2.23) is held at 2.
            damageHandler.MaxHealth = Mathf.Clamp(GameObject.Find("_GameManager").GetComponent<PersistantValues>().CurrentPlayRound / Mathf.PI, 0.01f, maxEnemyHealth);
            damageHandler.CurrentHealth = Mathf.Clamp(GameObject.Find("_GameManager").GetComponent<PersistantValues>().CurrentPlayRound / Mathf.PI, 0.01f, maxEnemyHealth);
        }
    }

    // Update is called once per frame
    void Update()
    {
        SetValue("myHealth", damageHandler.CurrentHealth);
        // isDead limits the reward and collider shutdown to the first frame at or below zero.
        if (damageHandler.CurrentHealth <= 0 && !isDead)
        {
            // The bonus is the whole part of round/pi, kept within 2 to 10: round 10 gives 3, and
            // any round below 10 gives 2.
            int bonusAmount = Mathf.Clamp((int)(persistantValues.CurrentPlayRound / Mathf.PI), 2, 10);
            persistantValues.PlayerAccountBalance += bonusAmount;
            roundSummary.AddMoney(bonusAmount);
            roundSummary.AddElimination();
            isDead = true;
            this.GetComponent<Rigidbody>().isKinematic = true;
            this.GetComponent<CapsuleCollider>().enabled = false;
        }
    }

    public void ForgetPlayer()
    {
        // A null literal binds to the string overload, the only reference-typed one, so both
        // entries are stored as null strings.
        SetValue("playerObject", null);
        SetValue("meleeRange", null);
    }

    private void AIReset()
    {
        isDead = false;
        this.GetComponent<Rigidbody>().isKinematic = false;
        this.GetComponent<CapsuleCollider>().enabled = true;
        SetValue("isDead", false);
    }

    #region SetValues
    public void SetValue(string varName, bool value)
    {
        // If no AIRig was found in the children, every SetValue overload does nothing.
        if (aiRig == null)
        {
            return;
        }
        aiRig.AI.WorkingMemory.SetItem<bool>(varName, value);
    }

    public void SetValue(string varName, float value)
    {
        if (aiRig == null)
        {
            return;
        }
        aiRig.AI.WorkingMemory.SetItem<float>(varName, value);
    }

    public void SetValue(string varName, int value)
    {
        if (aiRig == null)
        {
            return;
        }
        aiRig.AI.WorkingMemory.SetItem<int>(varName, value);
    }

    public void SetValue(string varName, string value)
    {
        if (aiRig == null)
        {
            return;
        }
        aiRig.AI.WorkingMemory.SetItem<string>(varName, value);
    }
    #endregion
}
