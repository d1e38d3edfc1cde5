/*
 * Controls one skill button's enabled state and fill image. For the attack and speed buff types,
 * static flags shared by all instances decide availability, and Update shows the buff particle
 * while a fight runs. For other types, CheckCanUse enables the button when a potion is held, and
 * OnUsed refills the image over MaxTime seconds with the button disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CheckSkillsDelay : MonoBehaviour
{
    public UserSkillType myType;
    public Image ImageReal;
    public Button ButtonReal;
    bool CanUse = false;
	/// <summary>
	/// Static, so every button of the same buff type sees one shared state; once OnUsed sets it,
	/// CheckCanUse keeps those buttons disabled.
	/// </summary>
	public static bool AtkIsEnable = false;
	public static bool SpdIsEnable = false;
    public Transform myParticle;
    float MaxTime = 3;
	void Start ()
	{
        if(myParticle != null)
        {
            myParticle.gameObject.SetActive(false);
        }
	}

    public void CheckCanUse()
    {
		if (myType.Equals(UserSkillType.BUFF_ATK))
		{
			if (AtkIsEnable)
			{
				CanUse = false;
				ButtonReal.enabled = false;
				ImageReal.fillAmount = 0;
				return;
			}
		}
		else if (myType.Equals(UserSkillType.BUFF_SPD))
		{
			if (SpdIsEnable)
			{
				CanUse = false;
				ButtonReal.enabled = false;
				ImageReal.fillAmount = 0;
				return;
			}
		}
		// Kills a running refill first so it cannot overwrite the fill set below.
		ImageReal.DOKill ();
        CanUse = DataManager.Potion > 0;
        ButtonReal.enabled = CanUse;
        ImageReal.fillAmount = CanUse ? 1 : 0;
    }
    public void OnUsed()
    {
        if (myType.Equals(UserSkillType.BUFF_ATK))
        {
            if (AtkIsEnable)
            {
                CanUse = false;
                ButtonReal.enabled = false;
                ImageReal.fillAmount = 0;
            }          
			else 
			{
				AtkIsEnable = true;
				ImageReal.fillAmount = 0;
				ButtonReal.enabled = false;
			}
            return;
        }
        else if (myType.Equals(UserSkillType.BUFF_SPD))
        {
            if (SpdIsEnable)
            {
                CanUse = false;
                ButtonReal.enabled = false;
                ImageReal.fillAmount = 0;
            }           
			else 
			{
				SpdIsEnable = true;
				ImageReal.fillAmount = 0;
				ButtonReal.enabled = false;
			}
            return;
        }
        if (!CanUse)
        {
            ImageReal.fillAmount = 0;
            ButtonReal.enabled = false;
            return;
        }
        ImageReal.DOKill ();
        ImageReal.fillAmount = 0;
        // Linear refill from 0 to 1 over MaxTime (3 s). If CanUse becomes false meanwhile, for
        // example via CheckCanUse when potions reach 0, the refill stops and the button stays off.
        DOTween.To (() => ImageReal.fillAmount, x => ImageReal.fillAmount = x, 1, MaxTime).SetEase (Ease.Linear).OnUpdate(delegate {
            if (!CanUse)
            {
                ImageReal.fillAmount = 0;
                ButtonReal.enabled = false;
                ImageReal.DOKill ();
            }
        }).OnStart(delegate {
            ButtonReal.enabled = false;
        }).OnComplete (delegate {
            ButtonReal.enabled = true;
        });
    }

    void Update()
    {
        if (!FightManager.Instance.StartFight)
        {
            // Buff-type instances need myParticle assigned, since it is used here without the null
            // check Start has.
            if (myType.Equals (UserSkillType.BUFF_ATK) || myType.Equals (UserSkillType.BUFF_SPD))
            {
                if (myParticle.gameObject.activeInHierarchy)
                    myParticle.gameObject.SetActive (false);
            }
            return;
        }
		if (myType.Equals(UserSkillType.BUFF_ATK))
		{
			if (AtkIsEnable)
			{
				if(!myParticle.gameObject.activeInHierarchy)
					myParticle.gameObject.SetActive(true);
			}          
		}
		else if (myType.Equals(UserSkillType.BUFF_SPD))
		{
			if (SpdIsEnable)
			{
				if(!myParticle.gameObject.activeInHierarchy)
					myParticle.gameObject.SetActive(true);
			}         
		}
    }
}
