/*
 * Runs the in-game shop on the game controller's object, spending its GoldCoins to buy up to six
 * dogs, raise dog power and strengthen the player's gun. Each purchase checks a cap and the coin
 * balance. It then either pays, updates the dogs or the player and raises the price, or pops a
 * scaled-in message and plays the refusal sound. Slider arrays show the gun and dog levels, and
 * RestAll rebuilds counts and prices between levels.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BFStore : MonoBehaviour {
    public int gunLevel;
    public int dogsLevel;
    public int dogsCount;
    public int gunPrice;
    public int DogPrice;
    public Text gunText;
    public Text DogText;
    public AudioClip payCoins;
    public AudioClip noCoins;
    public GameObject DogPrefab;
    public GameObject[] GunSlider;
    public GameObject[] DogSlider;
    public GameObject msgPref;
    public GameObject[] Dogs;
    GameObject Player;
    int coins;
    /// <summary>
    /// The shop starts at gun level 1, dog level 2, no dogs and both prices at 3. The Dogs slots
    /// are cleared so upgradeDogs can treat the first null as the end of the owned dogs.
    /// </summary>
    void Start () {
        Player = GetComponent<BrainFreezeGameControllerNewBehaviourScript>().Player;
        gunPrice = 3;
        DogPrice = 3;
        gunLevel = 1;
        dogsLevel = 2;
        dogsCount = 0;
        for (int i = 0; i < Dogs.Length; i++)
        {
            Dogs[i] = null;
        }
    }
	/// <summary>
	/// Labels are rewritten every physics step, so price changes made by any method show without an
	/// explicit refresh.
	/// </summary>
	void FixedUpdate () {
        gunText.text = "x" + gunPrice.ToString();
        DogText.text = "x" + DogPrice.ToString();
    }
    public void BuyDogs()
    {
        GeneralAudioManager.Instance.PlayUIButtonSound();
        // Six is the dog cap, so Dogs and the player's Dogs array must each hold at least six
        // slots.
        if (dogsCount < 6)
        {
            if (GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins >= DogPrice)
            {
                GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins -= DogPrice;
                // Dogs line up 4 units apart at z 25: x is 6, 2, -2, -6, -10 and -14 for the first
                // to sixth dog.
                float startX = 6 - (dogsCount * 4);
                Dogs[dogsCount] = (GameObject)Instantiate(DogPrefab, new Vector3(startX, 0, 25), new Quaternion(0, 180, 0, 0));
                Dogs[dogsCount].transform.parent = GetComponent<BrainFreezeGameControllerNewBehaviourScript>().Enviroment.transform;
                Dogs[dogsCount].GetComponent<DogScript>().startLocation = new Vector3(startX, 0, 25);
                Player.GetComponent<BrainFreezePlayerMovment>().Dogs[dogsCount] = Dogs[dogsCount];
                // Power is 6 - dogsLevel, giving 4 at level 2, 2 at level 4 and 0 at level 6;
                // upgradeDogs reapplies it to existing dogs.
                Dogs[dogsCount].GetComponent<DogScript>().setDogPower(6 - dogsLevel);
                dogsCount++;
                Player.GetComponent<BrainFreezePlayerMovment>().DogsCount = dogsCount;
                // This is set after the increment, so the first dog gets 0.1 and the sixth gets
                // 0.6.
                Dogs[dogsCount - 1].GetComponent<DogScript>().DogNo = dogsCount / 10f;
                GetComponent<BrainFreezeGameControllerNewBehaviourScript>().haveDog = true;
                // DogPrice is shared by buying and upgrading dogs: buying adds 3 and upgrading
                // adds 5.
                DogPrice = DogPrice + 3;
                Dogs[dogsCount - 1].GetComponent<DogScript>().Pause(true);
                GetComponent<AudioSource>().PlayOneShot(payCoins);
                GetComponent<BrainFreezeGameControllerNewBehaviourScript>().StarText.text = "x" + GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins.ToString();
            }
            else
            {
                // Without a SetMsg call, the message prefab shows its default text.
                GameObject msg = Instantiate(msgPref);
                msg.transform.SetParent(GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
                msg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                msg.transform.localScale = Vector3.zero;
                msg.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetEase(Ease.InOutBack);
                GetComponent<AudioSource>().PlayOneShot(noCoins);

            }

        }
        else
        {
            GameObject msg = Instantiate(msgPref);
            msg.transform.SetParent(GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
            msg.GetComponent<StoreMsg>().SetMsg("Oops, You cant buy more Dogs.");
            msg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            msg.transform.localScale = Vector3.zero;
            msg.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetEase(Ease.InOutBack);
            GetComponent<AudioSource>().PlayOneShot(noCoins);
        }
        

    }
    public void upgradeDogs()
    {
        GeneralAudioManager.Instance.PlayUIButtonSound();
        // dogsLevel goes 2, 4, 6, so only two upgrades succeed.
        if (dogsLevel < 6)
        {
            if(GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins >= DogPrice)
            {
                GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins -= DogPrice;
                dogsLevel += 2;
                // Dogs fill from index 0 in order, so the first null marks the end of the owned
                // dogs.
                for (int i = 0; i < 6; i++)
                {
                    if (Dogs[i] != null)
                    {
                        Dogs[i].GetComponent<DogScript>().setDogPower(6 - dogsLevel);
                    }
                    else
                    {
                        break;
                    }
                }
                DogPrice = DogPrice + 5;
                GetComponent<AudioSource>().PlayOneShot(payCoins);
            }
            else
            {
                GameObject msg = Instantiate(msgPref);
                msg.transform.SetParent(GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
                msg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                msg.transform.localScale = Vector3.zero;
                msg.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetEase(Ease.InOutBack);
                GetComponent<AudioSource>().PlayOneShot(noCoins);
            }
           

            // This runs even when payment failed, turning on one slider per level; DogSlider needs
            // at least six entries.
            for(int i= 0; i < dogsLevel; i++)
            {
                DogSlider[i].SetActive(true);
            }
        }
        else
        {
            GameObject msg = Instantiate(msgPref);
            msg.transform.SetParent(GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
            msg.GetComponent<StoreMsg>().SetMsg("Opps, you have reached the maximum upgrade limit! ");
            msg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            msg.transform.localScale = Vector3.zero;
            msg.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetEase(Ease.InOutBack);
            GetComponent<AudioSource>().PlayOneShot(noCoins);
        }
        // The coin label is refreshed on every path, including refusals.
        GetComponent<BrainFreezeGameControllerNewBehaviourScript>().StarText.text = "x" + GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins.ToString();
    }
    public void upgradeGun()
    {
        GeneralAudioManager.Instance.PlayUIButtonSound();
        // Gun level runs from 1 to 6, allowing five upgrades. Each adds 0.0003 to GunStringth, and
        // the price steps through 3, 5, 7, 9 and 11.
        if(gunLevel < 6)
        {
            if (GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins >= gunPrice)
            {
                GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins -= gunPrice;
                Player.GetComponent<BrainFreezePlayerMovment>().GunStringth += .0003f;
                gunLevel++;
                gunPrice = gunPrice + 2;
                GetComponent<AudioSource>().PlayOneShot(payCoins);
            }
            else
            {
                GameObject msg = Instantiate(msgPref);
                msg.transform.SetParent(GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
                msg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                msg.transform.localScale = Vector3.zero;
                msg.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetEase(Ease.InOutBack);
                GetComponent<AudioSource>().PlayOneShot(noCoins);
            }
        }
        else
        {
            GameObject msg = Instantiate(msgPref);
            msg.transform.SetParent(GetComponent<BrainFreezeGameControllerNewBehaviourScript>().MainUICanvas.transform);
            msg.GetComponent<StoreMsg>().SetMsg("Opps, you have reached the maximum upgrade limit! ");
            msg.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            msg.transform.localScale = Vector3.zero;
            msg.transform.DOScale(Vector3.one * 1.5f, 0.4f).SetEase(Ease.InOutBack);
            GetComponent<AudioSource>().PlayOneShot(noCoins);
        }

        // This shows one slider per gun level on every path, so GunSlider needs at least six
        // entries.
        for (int i = 0; i < gunLevel; i++)
        {
            GunSlider[i].SetActive(true);
        }

        GetComponent<BrainFreezeGameControllerNewBehaviourScript>().StarText.text = "x" + GetComponent<BrainFreezeGameControllerNewBehaviourScript>().GoldCoins.ToString();
    }
    /// <summary>
    /// From level 2 on, dogsCount is taken from the player's LastDogsCount and both prices are
    /// rebuilt from the current levels, while the levels themselves are kept.
    /// </summary>
    public void RestAll()
    {
        if (GetComponent<BrainFreezeGameControllerNewBehaviourScript>().LevelNum > 1)
        {
            dogsCount = Player.GetComponent<BrainFreezePlayerMovment>().LastDogsCount;
        
            // Rebuilds the price from owned dogs and upgrades, 3 a dog and 5 an upgrade. For
            // example, 2 dogs at dogsLevel 4 gives 3 + 2 * 3 + 1 * 5 = 14.
            DogPrice = 3 + (dogsCount * 3) + (((dogsLevel - 2) / 2) * 5);
            // The gun price adds 2 for each upgrade beyond level 1; for example, gunLevel 3 gives
            // 3 + 2 * 2 = 7.
            gunPrice = 3 + ((gunLevel - 1) * 2);
        }
        else
        {
            // On level 1, counts and prices reset, but gunLevel and dogsLevel are left as they
            // are.
            dogsCount = 0;
            DogPrice = 3;
            gunPrice = 3;
        }
    }
}
