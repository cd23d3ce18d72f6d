/*
 * Drives a six-item interactive scene. Closing the title popup brings in the first tip, then the
 * item buttons and the animated figure. Picking an item locks further clicks, plays that item's
 * animation and hides the other buttons. One second later the item's name, the matching brain
 * region and the second tip appear. Show later restores the scene, marks the item complete and
 * disables its button. After all six items, the enter button opens a second panel. There, the
 * label buttons highlight brain regions and reveal the end button. The static selectedIndex is
 * shared with PosBrain, which reads it when the highlighted region is clicked.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_18_UIContro : ControParent {
	/// <summary>
	/// Sibling index of the last item button pressed; -1 until the first pick, and read by
	/// PosBrain.
	/// </summary>
	public static int selectedIndex = -1;

	public AudioPlayer bgm;
	
	public Animator man;
	
	public UnityArmatureComponent hua;
	
	public CanvasGroup btnsCg;
	
	public CanvasGroup btnsNameCg;
	
	public RectTransform popTitle;
	public RectTransform tip1;
	public RectTransform tip2;
	public RectTransform tip3;
	public RectTransform complete;
	
	public Image circle;
	
	private Image popTitleImage;
	
	/// <summary>
	/// Set at the end of ButtonEvent and cleared in Show, so only one item can be in progress at a
	/// time.
	/// </summary>
	private bool lockClick;
	
	public GameObject xian;
	public GameObject fen;
	public GameObject cake;
	public GameObject earpods;
	
	public Button enterBtn;
	public Button endBtn;
	
	/// <summary>
	/// Number of completed items; Show increments it, and the enter button appears once it passes
	/// 5.
	/// </summary>
	private int count;
	
	public Sprite brainDark;
	public Sprite[] textNormal;
	public Sprite[] textPress;
	
	public RectTransform content;
	public RectTransform brainImg;
	
	/// <summary>
	/// Default placement and scale of the figure, restored in Show after the Balance item moved it
	/// to manTransPos and manTransScal.
	/// </summary>
	private Vector3 manPos = new Vector3(1.17f, -10f, 0f);
	private float manScal = 7.3f;
	private Vector3 manTransPos = new Vector3(1.17f, -3.5f, 0f);
	private float manTransScal = 4f;

	/// <summary>
	/// tweener pulses the chosen brain region and tweener1 pulses the chosen label; each is killed
	/// before being replaced so that only one pulse runs.
	/// </summary>
	private Tweener tweener;
	private Tweener tweener1;

	private void Awake()
	{
		// Listeners are wired before the elements are hidden, so every button already has its
		// handler when it later becomes visible.
		popTitleImage = popTitle.GetComponent<Image>();
		UI_Event();
		HideInteractive();
		HideComplete();
		// The completion marks start invisible at the group level; Show raises this alpha to 1
		// again.
		complete.GetComponent<CanvasGroup>().alpha = 0f;
		fen.SetActive(false);
		xian.SetActive(false);
		earpods.SetActive(false);
		enterBtn.gameObject.SetActive(false);
		count = 0;
	}
	
	private void Start()
	{
		Tips1Hide();
		ShowPopTitle();
		circle.gameObject.SetActive(false);
		// The circle's endless yoyo fade is set up once here while hidden; ShowInteractive later
		// activates it and the enter button hides it again.
		circle.DOFade(1f, 3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}
	
	public void UI_Event()
	{
		popTitle.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
		{
			PlayClick();
			HidePopTitle();
		});
		Transform btns = btnsCg.transform;
		// Each closure captures its own buttonName and buttonTrans copies, so every listener
		// reports its own button rather than the last one in the loop.
		for (int i = 0; i < btns.childCount; i++)
		{
			string buttonName = btns.GetChild(i).name;
			Transform buttonTrans = btns.GetChild(i);
			btns.GetChild(i).GetComponent<Button>().onClick.AddListener(delegate
			{
				ButtonEvent(buttonName, buttonTrans);
			});
		}
		enterBtn.onClick.AddListener(delegate
		{
			PlayClick();
			circle.gameObject.SetActive(false);
			// Switches from the first panel (child 0) to the second panel (child 1), where the
			// brain label buttons live.
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
			Tips3Show();
			man.gameObject.SetActive(false);
		});
		Debug.Log("content.childCount :" + content.childCount);
		for (int j = 0; j < content.childCount; j++)
		{
			// index is copied per iteration so each label button passes its own position to
			// BrainBtn.
			int index = j;
			content.GetChild(j).GetComponent<Button>().onClick.AddListener(delegate
			{
				BrainBtn(index);
				Tips3Hide();
			});
		}
		endBtn.gameObject.SetActive(false);
		endBtn.onClick.AddListener(delegate
		{
			Game_End.Instance.Open();
		});
	}

	public void BrainBtn(int index)
	{
		if (tweener1 != null)
		{
			tweener1.Kill();
		}
		// Darkens the whole brain picture so the single lit region from LoopOne stands out.
		brainImg.GetComponent<Image>().sprite = brainDark;
		PlayClick();
		for (int i = 0; i < content.childCount; i++)
		{
			Image label = content.GetChild(i).GetComponent<Image>();
			if (index == i)
			{
				// textPress and textNormal are indexed by the label's child position, so each
				// array needs at least as many sprites as content has children.
				label.sprite = textPress[index];
				label.color = Color.white;
				tweener1 = label.DOFade(0.5f, 0.6f).SetEase(Ease.InOutFlash).SetLoops(-1, LoopType.Yoyo);
			}
			else
			{
				label.sprite = textNormal[i];
				label.color = Color.white;
			}
			// The pressed and normal sprites may differ in size, so the label is resized to the
			// sprite it now shows.
			label.SetNativeSize();
		}
		LoopOne(index);
	}

	private void LoopOne(int index)
	{
		if (tweener != null)
		{
			tweener.Kill();
		}
		// Every region is first made fully transparent, then only the chosen one is lit and pulsed
		// between alpha 1 and 0.5.
		for (int i = 0; i < brainImg.childCount; i++)
		{
			brainImg.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}
		Image region = brainImg.GetChild(index).GetComponent<Image>();
		region.color = new Color(1f, 1f, 1f, 1f);
		tweener = region.DOFade(0.5f, 0.7f).SetEase(Ease.InOutBounce).SetLoops(-1, LoopType.Yoyo);
		// The end button becomes available after the first region has been chosen.
		if (!endBtn.gameObject.activeSelf)
		{
			endBtn.gameObject.SetActive(true);
		}
	}

	private void ButtonEvent(string buttonName, Transform trans)
	{
		if (lockClick)
		{
			return;
		}
		complete.GetComponent<CanvasGroup>().alpha = 0f;
		PlayClick();
		// Cases key on the button's name, but Show keys on sibling index. The children must
		// therefore be ordered Painting, Flower, Towel, Cake, Ear, Balance, which matches the
		// index passed to Wait in each case.
		switch (buttonName)
		{
		case "Painting":
			hua.armature.animation.timeScale = 1f;
			hua.armature.animation.Play("hua", 1);
			man.Play("Look");
			hua.GetComponent<RectTransform>().DOAnchorPos3DY(-618f, 0.1f);
			StartCoroutine(Wait(1f, 0));
			break;
		case "Flower":
			man.Play("Smell");
			trans.DOScale(Vector3.one * 2.2f, 0.35f).SetEase(Ease.Linear);
			trans.GetComponent<RectTransform>().DOAnchorPos3DY(-512f, 0.35f);
			fen.gameObject.SetActive(true);
			StartCoroutine(Wait(1f, 1));
			break;
		case "Towel":
			man.Play("Touch");
			trans.DOScale(Vector3.one, 0.35f).SetEase(Ease.Linear);
			trans.GetComponent<RectTransform>().DOAnchorPos3DY(-528f, 0.35f);
			StartCoroutine(Wait(1f, 2));
			break;
		case "Cake":
			cake.SetActive(true);
			trans.DOScale(Vector3.one * 1.5f, 0.35f).SetEase(Ease.Linear);
			trans.GetComponent<RectTransform>().DOAnchorPos3DY(-500f, 0.35f);
			StartCoroutine(Wait(1f, 3));
			man.Play("Eat");
			StartCoroutine(CakeWait());
			break;
		case "Ear":
			// The background music is muted while the earphone sound plays; Show restores it to
			// 0.74 in case 4.
			bgm.SetVolume(0f);
			man.Play("Listen");
			earpods.SetActive(true);
			xian.SetActive(true);
			trans.DOScale(Vector3.one * 2.3f, 0.35f).SetEase(Ease.Linear);
			trans.GetComponent<RectTransform>().DOAnchorPos3DY(-428f, 0.35f);
			StartCoroutine(Wait(1f, 4));
			PlaySound("耳机音乐");
			break;
		case "Balance":
			PosBrain.Instance.SuoXiao();
			trans.DOScale(Vector3.one * 1.67f, 0.35f).SetEase(Ease.Linear);
			trans.GetComponent<RectTransform>().DOAnchorPos3DY(-479f, 0.35f);
			man.transform.DOScale(manTransScal * Vector3.one, 0.35f).SetEase(Ease.Linear);
			// The Balance animation only starts once the figure has finished moving into its
			// shrunken position.
			man.transform.DOMove(manTransPos, 0.35f).SetEase(Ease.Linear).OnComplete(delegate
			{
				man.Play("Balance");
			});
			StartCoroutine(Wait(1f, 5));
			break;
		}
		selectedIndex = trans.GetSiblingIndex();
		// For Painting (index 0) the painting armature stays visible, because it is the object
		// being animated.
		if (selectedIndex != 0)
		{
			hua.gameObject.SetActive(false);
		}
		btnsNameCg.DOFade(0f, 0.35f).SetEase(Ease.Linear);
		// ShowSomeOne hides every other button. With index 0 it hides all of them, since the
		// armature stands in for the Painting button.
		ShowSomeOne(selectedIndex);
		lockClick = true;
	}

	private IEnumerator CakeWait()
	{
		// Keeps the cake visible for 2.5 s while the Eat animation plays, then removes it.
		yield return new WaitForSeconds(2.5f);
		cake.SetActive(false);
	}

	private IEnumerator Wait(float time, int index)
	{
		// After the delay, the item's name and brain region are shown together with the tip that
		// invites clicking the brain.
		yield return new WaitForSeconds(time);
		AR_18_ShowName.Instance.Show(index);
		PosBrain.Instance.Show(index);
		Tips2Show();
	}

	public void HideComplete()
	{
		for (int i = 0; i < complete.childCount; i++)
		{
			complete.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}
	}

	public void ShowComplete(int index)
	{
		complete.GetChild(index).GetComponent<Image>().DOFade(1f, 0.5f).SetEase(Ease.Flash);
	}

	public void Show()
	{
		audioPlayer2.Stop();
		// Undoes the group-level alpha 0 set in ButtonEvent, so earlier completion marks and the
		// newly faded one are visible.
		complete.GetComponent<CanvasGroup>().alpha = 1f;
		btnsNameCg.DOFade(1f, 0.35f).SetEase(Ease.Linear);
		AR_18_ShowName.Instance.Hide();
		PosBrain.Instance.ResetBrain();
		hua.gameObject.SetActive(true);
		Transform btns = btnsCg.transform;
		for (int i = 0; i < btns.childCount; i++)
		{
			btns.GetChild(i).gameObject.SetActive(true);
		}
		// Each case undoes what ButtonEvent did for that item and moves its button to its final
		// resting place. For example, the Cake button is rescaled to 1 and moved to y = -1243, and
		// the cake object is hidden.
		switch (selectedIndex)
		{
		case 0:
			// With timeScale 0, the replayed "hua" animation does not advance, so the painting
			// stays in its starting pose.
			hua.armature.animation.timeScale = 0f;
			hua.armature.animation.Play("hua", 1);
			hua.GetComponent<RectTransform>().DOAnchorPos3DY(-333f, 0.01f);
			break;
		case 1:
			fen.gameObject.SetActive(false);
			btns.GetChild(selectedIndex).DOScale(Vector3.one * 1.3f, 0.35f).SetEase(Ease.Linear);
			btns.GetChild(selectedIndex).GetComponent<RectTransform>().DOAnchorPos3DY(-634f, 0.35f);
			break;
		case 2:
			btns.GetChild(selectedIndex).DOScale(Vector3.one * 0.55f, 0.35f).SetEase(Ease.Linear);
			btns.GetChild(selectedIndex).GetComponent<RectTransform>().DOAnchorPos3DY(-952f, 0.35f);
			break;
		case 3:
			cake.gameObject.SetActive(false);
			btns.GetChild(selectedIndex).DOScale(Vector3.one, 0.35f).SetEase(Ease.Linear);
			btns.GetChild(selectedIndex).GetComponent<RectTransform>().DOAnchorPos3DY(-1243f, 0.35f);
			break;
		case 4:
			bgm.SetVolume(0.74f);
			xian.gameObject.SetActive(false);
			earpods.SetActive(false);
			btns.GetChild(selectedIndex).DOScale(Vector3.one * 1.3f, 0.35f).SetEase(Ease.Linear);
			btns.GetChild(selectedIndex).GetComponent<RectTransform>().DOAnchorPos3DY(-1525f, 0.35f);
			break;
		case 5:
			man.transform.DOScale(manScal * Vector3.one, 0.35f).SetEase(Ease.Linear);
			man.transform.DOMove(manPos, 0.35f).SetEase(Ease.Linear);
			PosBrain.Instance.FangDa();
			btns.GetChild(selectedIndex).DOScale(Vector3.one * 1.1f, 0.35f).SetEase(Ease.Linear);
			btns.GetChild(selectedIndex).GetComponent<RectTransform>().DOAnchorPos3DY(-1766f, 0.35f);
			break;
		}
		ShowComplete(selectedIndex);
		// A completed item's button stays visible but cannot be pressed again. This means count
		// can only reach 6 through six different items.
		btns.GetChild(selectedIndex).GetComponent<Button>().interactable = false;
		lockClick = false;
		count++;
		// For example, the sixth completion raises count from 5 to 6, so the enter button appears
		// instead of the first tip sliding back up.
		if (count > 5)
		{
			enterBtn.gameObject.SetActive(true);
		}
		else
		{
			tip1.DOAnchorPos3DY(108f, 0.35f).SetEase(Ease.Linear);
		}
	}

	public void ShowSomeOne(int index)
	{
		Transform btns = btnsCg.transform;
		for (int i = 0; i < btns.childCount; i++)
		{
			// Hides every button except the selected one. When index is 0, every button is hidden,
			// including the selected one.
			if (i != index || index == 0)
			{
				btns.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	public void ShowPopTitle()
	{
		popTitle.localScale = Vector3.zero;
		popTitleImage.color = Color.clear;
		popTitle.DOScale(Vector3.one, 0.35f).SetEase(Ease.Linear).OnComplete(delegate
		{
			// The popup first grows from zero scale, then fades to its partial target alpha once
			// the scale tween completes.
			popTitleImage.DOFade(0.5254902f, 0.2f).SetEase(Ease.Linear);
		});
	}

	private void HidePopTitle()
	{
		popTitleImage.DOFade(0f, 0.2f).SetEase(Ease.Linear);
		popTitle.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(delegate
		{
			Tips1Show();
		});
	}
	
	public void Tips3Show()
	{
		tip3.DOAnchorPos3DY(108f, 0.35f).SetEase(Ease.Linear);
	}
	
	public void Tips3Hide()
	{
		// Only slides the tip down if it is not already at or near its hidden position of -108.
		if (tip3.anchoredPosition3D.y > -107f)
		{
			tip3.DOAnchorPos3DY(-108f, 0.35f).SetEase(Ease.Linear);
		}
	}
	
	public void Tips2Show()
	{
		Tips1Hide();
		tip2.DOAnchorPos3DY(108f, 0.35f).SetEase(Ease.Linear);
	}
	
	public void Tips2Hide()
	{
		tip2.DOAnchorPos3DY(-108f, 0.25f).SetEase(Ease.InFlash);
	}
	
	public void Tips1Show()
	{
		// The first tip slides in, and only after it lands do the item buttons and the figure
		// appear.
		tip1.DOAnchorPos3DY(108f, 0.35f).SetEase(Ease.Linear).OnComplete(ShowInteractive);
	}
	
	private void Tips1Hide()
	{
		// Snaps instantly to the hidden position, unlike the tweened show and hide of the other
		// tips.
		tip1.anchoredPosition3D = new Vector3(0f, -108f, 0f);
	}

	private void ShowInteractive()
	{
		// Reveals in sequence: the buttons, then the armature and the button names, then the
		// figure, the full brain and the circle.
		btnsCg.DOFade(1f, 0.35f).SetEase(Ease.OutBounce).OnComplete(delegate
		{
			hua.gameObject.SetActive(true);
			btnsNameCg.DOFade(1f, 0.2f).SetEase(Ease.Linear).OnComplete(delegate
			{
				man.gameObject.SetActive(true);
				PosBrain.Instance.ResetBrain();
				circle.gameObject.SetActive(true);
			});
		});
	}

	private void HideInteractive()
	{
		man.gameObject.SetActive(false);
		hua.gameObject.SetActive(false);
		btnsCg.alpha = 0f;
		btnsNameCg.alpha = 0f;
	}
}
