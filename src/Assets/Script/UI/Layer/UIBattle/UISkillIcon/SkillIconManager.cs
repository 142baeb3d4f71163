/*
 * Maintains the stack of skill icons on the battle Canvas: a pool of SkillIconController objects,
 * with the displayed ones kept in currentDisplayingIconList. Add takes an inactive slot or creates
 * one, pushes every displayed icon one slot down, and slides the new icon in from the right at the
 * top. On each update, icons that have reached State.None are hidden and removed, and the icons
 * below them move up to close the gap. Lookups by skill type return the first displayed icon of
 * that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillIconManager : BlMonoBehaviourObject
{
    public GameObject iconPrefab;
    public Sprite[] iconSpriteArray;

    List<SkillIconController> skillIconList;
    List<SkillIconController> currentDisplayingIconList;

    GameObject canvas;

    protected override void OnStart()
    {
        // Ten slots are created up front; Add creates more on demand.
        int defaultIconCount = 10;  
        canvas = GameObject.Find("Canvas");

        skillIconList = new List<SkillIconController>();
        currentDisplayingIconList = new List<SkillIconController>();

        for (int i = 0; i < defaultIconCount; i++)
        {
            AddEmptySlot();
        }
    }

    protected override void OnUpdate()
    {
        for (int i = 0; i < currentDisplayingIconList.Count; i++)
        {
            SkillIconController skillIconController = currentDisplayingIconList[i];

            if (skillIconController.state == SkillIconController.State.None)
            {
                // Pushing happens before removal and compares current on-screen y rather than
                // target positions.
                PushToTopIconsBelow(skillIconController);
                skillIconController.gameObject.SetActive(false);
                currentDisplayingIconList.RemoveAt(i);
                // Stepping i back after RemoveAt keeps the next icon, which has shifted into index
                // i, from being skipped.
                i--;
            }
        }
    }

    SkillIconController AddEmptySlot()
    {
        GameObject iconObj = (GameObject) GameObject.Instantiate(iconPrefab);
        Vector2 canvasRefResolution = BlVector2Helper.Create(640, 960);
        Vector2 OriginalSizeDelta = BlVector2Helper.Create(54, 54);
        SkillIconController skillIconController = iconObj.GetComponent<SkillIconController>();

        skillIconController.image.sprite = iconSpriteArray[0];
        iconObj.transform.SetParent(canvas.transform);
        // The sibling index is UI_Coin's index minus one. Under a shared Canvas parent this puts
        // the icon earlier in draw order than UI_Coin.
        iconObj.transform.SetSiblingIndex(GameObject.Find("UI_Coin").transform.GetSiblingIndex() - 1);

        RectTransform[] rectTransformArray = iconObj.GetComponentsInChildren<RectTransform>();

        for (int i = 0, childCount = rectTransformArray.Length; i < childCount; i++)
        {
            // Every RectTransform in the icon, including the root, is sized to 54 units scaled by
            // screen height over 960; a 1920-pixel-high screen gives 108 by 108.
            rectTransformArray[i].sizeDelta = BlVector2Helper.Create(Screen.height / canvasRefResolution.y * OriginalSizeDelta.x
                                                            , Screen.height / canvasRefResolution.y * OriginalSizeDelta.y);
        }

        iconObj.SetActive(false);
        skillIconList.Add(skillIconController);

        return skillIconController;
    }

    void PushToTopIconsBelow(SkillIconController controller)
    {
        for (int i = 0, count = currentDisplayingIconList.Count; i < count; i++)
        {
            // Only icons that sit lower on screen than the removed one move up.
            if (currentDisplayingIconList[i].transform.position.y < controller.transform.position.y)
            {
                currentDisplayingIconList[i].PushToTop();
            }
        }
    }

    public bool Exists(HeroSkill.Type type)
    {
        if (Get(type) != null)
        {
            return true;
        }

        return false;
    }

    public void Disappear(HeroSkill.Type type)
    {
        SkillIconController skillIconController = Get(type);

        if (skillIconController != null)
        {
            skillIconController.State_Set(SkillIconController.State.Disappear);
        }
    }

    SkillIconController Get(HeroSkill.Type type)
    {
        for (int i = 0, count = currentDisplayingIconList.Count; i < count; i++)
        {
            if (currentDisplayingIconList[i].type == type)
            {
                return currentDisplayingIconList[i];
            }
        }

        return null;
    }

    public void SetRemainingTime(HeroSkill.Type type, float remainingTime)
    {
        SkillIconController skillIconController = Get(type);

        if (skillIconController != null)
        {
            // The remaining time is converted to elapsed time and capped at totalPlayTime. With a
            // total of 10, a remaining time of 3 gives 7, while a remaining time of 0 or less is
            // capped at 10.
            skillIconController.currentPlayTime = skillIconController.totalPlayTime - remainingTime;
            
            if(skillIconController.currentPlayTime >= skillIconController.totalPlayTime)
            {
                skillIconController.currentPlayTime = skillIconController.totalPlayTime;
            }
        }
    }

    SkillIconController GetEmptySlot()
    {
        for (int i = 0, count = skillIconList.Count; i < count; i++)
        {
            // A slot counts as free when its GameObject is inactive in the hierarchy.
            if (skillIconList[i].gameObject.activeInHierarchy == false)
            {
                return skillIconList[i];
            }
        }

        return null;
    }

    void InitializeNewIcon(SkillIconController skillIconController, HeroSkill.Type type, int indexIcon, float playTime, bool infinity)
    {
        Vector2 canvasRefResolution = BlVector2Helper.Create(640, 960);

        skillIconController.type = type;
        // The resting spot is 0.7 icon widths in from the right screen edge, at height 800 on the
        // 960 reference (1600 on a 1920-pixel-high screen). The icon starts a further 1.4 widths
        // to the right, off screen, and slides in.
        skillIconController.targetPosition = BlVector2Helper.Create(Screen.width - skillIconController.rectTransform.sizeDelta.x * 0.7f
                                                                    , Screen.height / canvasRefResolution.y * 800f);
        skillIconController.rectTransform.position = skillIconController.targetPosition.MoveX(skillIconController.rectTransform.sizeDelta.x * 0.7f * 2.0f);

        if (infinity == false)
        {
            skillIconController.Activate(iconSpriteArray[indexIcon], playTime);
        }
        else
        {
            skillIconController.ActivateInfinityIcon(iconSpriteArray[indexIcon]);
        }

        skillIconController.HideEffect();
    }

    public void Add(HeroSkill.Type type, int indexIcon, float playTime, bool infinity = false)
    {
        SkillIconController skillIconController = GetEmptySlot();

        if (skillIconController == null)
        {
            skillIconController = AddEmptySlot();
        }

        // Existing icons shift down one slot so the new icon takes the top position.
        for (int i = 0, count = currentDisplayingIconList.Count; i < count; i++)
        {
            currentDisplayingIconList[i].PushToBottom();
        }

        skillIconController.gameObject.SetActive(true);

        InitializeNewIcon(skillIconController, type, indexIcon, playTime, infinity);

        currentDisplayingIconList.Add(skillIconController);
    }
}
