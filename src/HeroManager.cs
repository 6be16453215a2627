/*
 * Controls the hero's attacks, drops and death from touch or Space input, gated by the canAttack,
 * dropped and dead flags. An attack flips the hero and triggers an animation; AttackTrooper then
 * kills the first trooper from TroopersManager if it is within range, or drops the hero. Death
 * sets facing from the trooper side and raises OnHeroDie for GameManager. GameManager's start and
 * play events show a hero quote and reset the flags between rounds.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class HeroManager : MonoBehaviour
{
    public static HeroManager instance;

    [HideInInspector]
    public bool canAttack = false;
    public bool dropped = false;
	public bool dead = false;

    public delegate void HeroDie();
    public static event HeroDie OnHeroDie;

    Animator anim;
    int play;
    bool delayedAttack = false;

    /// <summary>
    /// Compared against a trooper's absolute x: one at x = -3.5 is killed, while one at x = 5
    /// causes a drop.
    /// </summary>
    private float attackDistance = 4.1f;

    void Awake()
    {
        instance = this;
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        GameManager.OnGamePlay += GameManager_OnGamePlay;
        GameManager.OnGameStart += GameManager_OnGameStart;
    }

    void OnDisable()
    {
        GameManager.OnGamePlay -= GameManager_OnGamePlay;
        GameManager.OnGameStart -= GameManager_OnGameStart;
    }

    void GameManager_OnGameStart()
    {
        StartCoroutine(QuoteCoroutine());
    }

    IEnumerator QuoteCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        // The quote is shown only if the game is still in the Start state after the 0.5 s delay.
        if (GameManager.instance.GameState == GameState.Start)
        {
            int id = GetComponent<HeroObject>().HeroID;
            Hero hero = Economy.Items.Where(h => h.id == id).First();
            string text = QuotesManager.RandomQuoteByHero(hero);
            QuotePanel.instance.ShowQuote(text);
            SfxManager.Instance.PlayBlaBlaClip();
        }
    }

    void GameManager_OnGamePlay()
    {
        QuotePanel.instance.Hide();

        // The first play enables attacking and clears a drop left by the tutorial. Later plays also
        // reset facing, death and queued attack, then go idle.
        play++;
        if (play == 1)
        {
            canAttack = true;
            dropped = false;
            return;
        }

        if (transform.localScale.x < 0f)
            Flip();

        dropped = false;
        canAttack = true;
        dead = false;
		delayedAttack = false;

        anim.SetTrigger("t_idle");
    }

    void Update()
    {
        if (Input.touches.Length > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Attack();
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Attack();
        }

		// A queued attack fires on the first frame canAttack is true again, so a tap made while
		// attacking is not lost.
		if (delayedAttack && canAttack)
		{
			delayedAttack = false;
			Attack();
		}
    }

    public void Flip() 
    {
        // Negating the x scale mirrors the hero, so each attack turns it to the opposite side.
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }


    void Attack()
    {
		// During play, an attack made while canAttack is false is queued. In other states it is
		// ignored when attacking is off, the hero is dead or the hero has dropped.
		if (!canAttack && GameManager.instance.GameState == GameState.GamePlay)
		{
			Debug.Log("setting up delayed attack");
			delayedAttack = true;
			return;
		}
		if (!canAttack || dead || dropped)
			return;

		Flip();	     
		SfxManager.Instance.PlayAttackClip();
		anim.SetTrigger("t_attack");
    }

	/// <summary>
	/// Attacks without checking canAttack, but only in the Tutorial state.
	/// </summary>
	public void AttackTutorial()
	{
		if (GameManager.instance.GameState == GameState.Tutorial)
		{
			Flip();	     
			SfxManager.Instance.PlayAttackClip();
			anim.SetTrigger("t_attack");
		}
	}

	public void SetTrooperUnderAttack()
	{
		if (TroopersManager.instance.First() != null)
		{
			TroopersManager.instance.First().underAttack = true;
		}
	}

    public void AttackTrooper()
    {
		if (dead)
			return;
		
        var fTrooper = TroopersManager.instance.First();
		if (fTrooper == null)
		{
			dropped = true;
			anim.SetTrigger("t_drop");
			// With no trooper present the attack misses, the hero drops and attacking stays off.
			CantAttack();
			return;
		}

        if (Mathf.Abs(fTrooper.transform.position.x) < attackDistance)
        {
            fTrooper.Die();
        }
        else
        {
            dropped = true;
            anim.SetTrigger("t_drop");
            CantAttack();
        }
    }

    public void CheckDrop()
    {
    }

    void Drop()
    {
        anim.SetTrigger("t_drop");
    }

    public void Die(TrooperSide side)
    {
		dead = true;
		SfxManager.Instance.PlayHeroHitClip();
		SfxManager.Instance.PlayDieClip();
        canAttack = false;
        // Facing comes from the side's integer value times the current absolute x scale, so the
        // sign of that value picks left or right.
        transform.localScale = new Vector3((int)side * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        anim.SetTrigger("t_die");
        if (OnHeroDie != null)
            OnHeroDie();
    }

	public void CanAttack()
	{
		// A dropped hero or the Tutorial state keeps attacking off; otherwise attacking is turned
		// back on.
		if (dropped || GameManager.instance.GameState == GameState.Tutorial)
			canAttack = false;
		else
        	canAttack = true;
    }

    public void CantAttack()
    {
        canAttack = false;
    }

	public void SetInstaIdle()
	{
		anim.SetTrigger("t_instaidle");
	}
}
