/*
 * Drives one horizontal shop list of balls or tiles. Each child of the ScrollRect content is an
 * item whose name is the PlayerPrefs key of its unlock flag: 1 means unlocked, and 0 or a missing
 * key means locked. InitWith must run first: it caches the content object, shows each item's
 * locked or unlocked look, selects the given item, scrolls it toward the centre and culls
 * off-screen children through OnScroll. Select recounts and highlights, and Unlock, SelectCallback
 * and RandomizeSelected pass choices to GameScript through coreLink. The child named
 * randomItemName is left out of counts, lock visuals and random picks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class ShopController:MonoBehaviour
{
    public enum ShopContentType
    {
        BALLS = 0,
        TILES
    }

    /// <summary>
    /// Chooses between UpdateBall/ApplyBall and UpdateTile/ApplyTile; only TILES sets the
    /// words-collected label.
    /// </summary>
    public ShopContentType contentType = ShopContentType.BALLS;
    public GameScript coreLink;
    public string randomItemName = "Random";
    public RectTransform scrollBar, scrollBarPad;
    /// <summary>
    /// Set in InitWith and read by every other method, so none of them can run before InitWith.
    /// </summary>
    GameObject content;
    /// <summary>
    /// These items are left out of the ExceptSpecial counts and out of random locked picks, and
    /// clicking them while locked starts their own unlock action.
    /// </summary>
    public List<GameObject> specialItems;

    public Color defaultColor, selectedColor;
    public Material selectedMaterial;
    public string selectedName;

    public int total, totalExceptSpecial;
    public int unlocked, unlockedExceptSpecial;
    
    /// <summary>
    /// coord.x is the scroll fraction clamped to 0..1, and the pad centre moves from half its width
    /// to the bar width minus half its width. Example: bar 400, pad 100 and x 0.5 give 50 + 0.5 *
    /// 300 = 200.
    /// </summary>
    public void OnScroll(Vector2 coord)
    {
        float scrollBarPadWidth;

        if (scrollBar)
        {
            scrollBarPadWidth = scrollBarPad.rect.width;
            scrollBarPad.anchoredPosition = new Vector2(scrollBarPadWidth / 2f + Mathf.Clamp01(coord.x) * (scrollBar.rect.width - scrollBarPadWidth), 0);
        }

        RectTransform contentRT = content.transform as RectTransform;
        float parentWidth = (contentRT.parent as RectTransform).rect.width;
        float childWidth = (contentRT.GetChild(0) as RectTransform).rect.width;

        for (int i = 0; i < contentRT.childCount; i++)
        {
            RectTransform child = contentRT.GetChild(i) as RectTransform;
            // A child is hidden once its anchored x plus the content offset is more than one item
            // width past either viewport edge, so items that are partly in view stay active.
            // Example: parent 800, child 100, offset -1000: a child at 1950 lands at 950, which is
            // over 900, so it is hidden.
            if ((child.anchoredPosition.x + contentRT.anchoredPosition.x > parentWidth + childWidth) || (child.anchoredPosition.x + contentRT.anchoredPosition.x < -childWidth))
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.SetActive(false);
            }
            else
            {
                if (!child.gameObject.activeSelf)
                    child.gameObject.SetActive(true);
            }
        }
    }

    public void InitWith(string itemName)
    {
        content = GetComponent<ScrollRect>().content.gameObject;

        float scrollX = 0;

        foreach(Transform child in content.transform)
        {
            if(child.name == itemName)
            {
                scrollX = child.GetComponent<RectTransform>().anchoredPosition.x;
            }

            if(child.name != randomItemName)
            {
                // Child 0 is the lock overlay and child 1 the item model; a locked model is also
                // pushed back to z 55.
                bool lockMode = PlayerPrefs.GetInt(child.name, 0) == 0;

                child.GetChild(0).gameObject.SetActive(lockMode);
                child.GetChild(1).gameObject.SetActive(!lockMode);
                child.GetChild(1).localPosition = new Vector3(0, 0, lockMode ? 55 : 0);
            }            
        }

        // Select also refreshes the counters and the label before the scroll is set.
        Select(itemName);

        float parentWidth = content.transform.parent.GetComponent<RectTransform>().rect.width;
        float width = content.GetComponent<RectTransform>().rect.width;

        float scrollPos = 0;

        // Centres the item when it is more than half a viewport from both ends and otherwise
        // clamps to the nearer end. Example: parent 800, content 3000: an item at 1000 gives -1000
        // + 400 = -600, an item at 2800 gives -3000 + 800 = -2200, and an item at 300 stays at 0.
        if(scrollX > parentWidth / 2)
        {
            if (scrollX < width - parentWidth / 2)
                scrollPos = -scrollX + parentWidth / 2;
            else
                scrollPos = -width + parentWidth;
        }

        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(scrollPos, content.GetComponent<RectTransform>().anchoredPosition.y);

        if (contentType == ShopContentType.TILES)
        {
            transform.GetChild(1).GetComponent<Text>().text = coreLink.localizer.GetLocalizedString("words_collected").ToUpper() + ": " + coreLink.wordsCollected;
        }

        // Turns the offset back into a 0..1 fraction so the pad and culling match the jump; for
        // example, 600 / (3000 - 800) is about 0.27.
        OnScroll(new Vector2(Math.Abs(scrollPos) / (width - parentWidth), 0));
    }

    /// <summary>
    /// Uses the counts from the last Select, so it reflects PlayerPrefs as they were at that call.
    /// </summary>
    public bool HasAvailableLockedItems()
    {
        return (totalExceptSpecial != unlockedExceptSpecial);
    }

    public string GetRandomLocked()
    {
        return GetRandom(true);
    }

    public string GetRandomUnLocked()
    {
        return GetRandom(false);
    }

    /// <summary>
    /// Collects non-random children whose flag is 0 for locked or 1 for unlocked, and drops special
    /// items only from locked picks. When nothing qualifies, Random.Range(0, 0) returns 0 and
    /// indexing the empty list throws.
    /// </summary>
    string GetRandom(bool locked)
    {
        List<string> available = new List<string>();

        foreach (Transform child in content.transform)
        {
            if (child.name == randomItemName) continue;
            if (PlayerPrefs.GetInt(child.name, 0) == (locked ? 0 : 1))
            {
                if (locked && specialItems.IndexOf(child.gameObject) != -1) continue;
                available.Add(child.name);
            }
        }

        string result = available[UnityEngine.Random.Range(0, available.Count)];
        available.Clear();
        return result;
    }

    public void RandomizeSelected()
    {
        selectedName = GetRandomUnLocked();
        // This does not call Select, so the highlight and the counts stay as they were.
        selectedMaterial = content.transform.Find(selectedName).GetChild(1).GetComponent<MeshRenderer>().material;
    }

    /// <summary>
    /// The flag is written before Select so that the new item is counted as unlocked.
    /// </summary>
    public void Unlock(string itemName)
    {
        PlayerPrefs.SetInt(itemName, 1);

        if (contentType == ShopContentType.BALLS)
            coreLink.UpdateBall(itemName);
        else if (contentType == ShopContentType.TILES)
            coreLink.UpdateTile(itemName);

        Select(itemName);
    }

    public void SelectCallback()
    {
        // The clicked button's name is the item key.
        GameObject button = EventSystem.current.currentSelectedGameObject;
        if (button == null)
            return;

        string itemName = button.name;
        
        if (PlayerPrefs.GetInt(itemName, 0) == 1)
        {
            if(itemName != selectedName)
            {
                Select(itemName);

                if (contentType == ShopContentType.BALLS)
                {
                    coreLink.UpdateBall(itemName);
                    // UpdateBall is also called for the random item, but ApplyBall only for real
                    // items.
                    if (itemName != randomItemName)
                        coreLink.ApplyBall();
                }
                else if (contentType == ShopContentType.TILES)
                {
                    coreLink.UpdateTile(itemName);
                    if(itemName != randomItemName)
                        coreLink.ApplyTile();
                }
            }
            
            coreLink.soundManager.PlaySound(CustomSoundEntry.BUTTON);
        }
        else
        {
            // Completes any running tween on the button before another punch can start.
            DOTween.Kill(button.transform, true);

            if(specialItems.IndexOf(button) > -1)
            {
                if(contentType == ShopContentType.BALLS)
                {
                    if(itemName == "Floors")
                    {
                        coreLink.DownloadFloors(button);
                    }
                    if(itemName == "Facebook")
                    {
                        // The reward opens only when the value passed on app resume is greater
                        // than secondsPerSocialActivity; otherwise the button shakes and plays the
                        // locked sound.
                        coreLink.onAppResume.AddListener((time) =>
                        {
                            if(time > coreLink.secondsPerSocialActivity)
                            {
                                coreLink.OpenReward(GameScript.RewardType.BALL, "Facebook");
                            }
                            else
                            {
                                button.transform.DOPunchPosition(new Vector2(10, 0), 0.5f);
                                coreLink.soundManager.PlaySound(CustomSoundEntry.BUTTON_LOCKED);
                            }
                        });

                        coreLink.GotoFacebook("telbetor");
                    }
                    if(itemName == "Twitter")
                    {
                        coreLink.onAppResume.AddListener((time) =>
                        {
                            if(time > coreLink.secondsPerSocialActivity)
                            {
                                coreLink.OpenReward(GameScript.RewardType.BALL, "Twitter");
                            }
                            else
                            {
                                button.transform.DOPunchPosition(new Vector2(10, 0), 0.5f);
                                coreLink.soundManager.PlaySound(CustomSoundEntry.BUTTON_LOCKED);
                            }
                        });

                        coreLink.GotoTwitter("telbetor");
                    }
                }
            }
            else
            {
                // A locked item that is not special only gets the locked sound and a shake.
                coreLink.soundManager.PlaySound(CustomSoundEntry.BUTTON_LOCKED);
                button.transform.DOPunchPosition(new Vector2(10, 0), 0.5f);
            }
        }
    }
    
    public void Select(string itemName)
    {
        // All four counters are reset and rebuilt in the same pass that recolours every child, so
        // the counts and highlight match PlayerPrefs at call time.
        total = unlocked = totalExceptSpecial = unlockedExceptSpecial = 0;

        foreach (Transform child in content.transform)
        {
            bool isSpecial = (specialItems.IndexOf(child.gameObject) > -1);

            if (child.name != randomItemName)
            {
                total++;
                if (!isSpecial)
                    totalExceptSpecial++;

                if (PlayerPrefs.GetInt(child.name, 0) == 1)
                {
                    unlocked++;
                    if (!isSpecial)
                        unlockedExceptSpecial++;
                }
            }

            if (child.name == itemName)
            {
                child.gameObject.GetComponent<Image>().color = selectedColor;
                selectedName = itemName;
                // For the random item, selectedMaterial keeps its previous value.
                if (itemName != randomItemName)
                {
                    selectedMaterial = child.GetChild(1).gameObject.GetComponent<MeshRenderer>().material;
                }
            }
            else
            {
                child.gameObject.GetComponent<Image>().color = defaultColor;
            }
        }

        // The label counts special items too, for example "5/20", and is found by name on the
        // parent.
        transform.parent.Find("shop_Label").gameObject.GetComponent<Text>().text = unlocked + "/" + total;
    }
}
