/*
 * Drives a slide-in color panel that sets textures and colors on the shared VirtualCCHelper
 * materials for the profile bars, glass, lock and hinge, and on the room background image. Init
 * must run first: it loads the materials, picks the starting profile texture from the current
 * order, builds the official swatches from CurrentERPColorData and wires every button. Opening the
 * personal tab requests five card lists from their URLs and caches each card image as a PNG in its
 * folder. LoadColorCard then adds one button per cached file, and each button calls the matching
 * DoClick handler with that item. Setting IsOpenState slides the panel between its original height
 * and 1000 units below it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using BestHTTP;
using DG.Tweening;
using Newtonsoft.Json;
using strange.extensions.mediation.impl;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
	//颜色管理器
	public class CCDrawColorView : View
	{
		/// <summary>
		/// Root object that is shown or hidden, and whose RectTransform is tweened up and down.
		/// </summary>
		public GameObject SelfObject;
		/// <summary>
		/// Loaded from the same resource as personalProfileColorCardPrefab and used for the
		/// official swatches.
		/// </summary>
		private UnityEngine.Object colorPrefab;

		private GameObject personalProfileColorCardPrefab;
		private GameObject BackGroundItemPrefab;
		private GameObject SuoJuHeYeItemPrefab;
		/// <summary>
		/// Backing field for IsOpenState, which moves the panel only when the value actually
		/// changes.
		/// </summary>
		private bool isOpenState = false;

		private RectTransform rectTransform;
		/// <summary>
		/// World Y of the panel, read in Init before the first slide down; RefrencePanel returns
		/// here when opening.
		/// </summary>
		private float oriY;
		// Cached card files that already have an item, so reopening the personal tab adds none twice.
		private HashSet<string> shownCardPaths = new HashSet<string>();
		/// <summary>
		/// Parent for the official swatches built by Load_OutProfile.
		/// </summary>
		public GameObject groups;

		public Button hiddenBtn;
		public Button officalButton;
		public Button colorCardEditButton;
		public Button personalButton;
		public GameObject officalContent;
		public GameObject personalContent;

		public string ColorCachePath
		{
			get
			{
				return VirtualCCHelper.LocalDBFolderPath + "ColorCache/";
			}
		}

		/// <summary>
		/// Fixed glass buttons; Init wires each one to the texture overload of DoClick_InGlass with
		/// a scale of 1 by 1.
		/// </summary>
		public List<GameObject> GlassGroup;

		private List<string> allProfileImagePaths;
		private OrderStatusInfo currentOrder;

		/// <summary>
		/// Holds a Resources path after DoClick_InProfile or a resized web URL after
		/// DoClick_InPersonalProfile; Init clears it.
		/// </summary>
		public static string currentOrderImageUrl;
		public bool IsOpenState
		{
			get { return isOpenState; }
			set
			{
				if (isOpenState == value)
					return;
				isOpenState = value;
				RefrencePanel();
			}
		}

		/// <summary>
		/// Each call adds another subscription to every button, so one call gives one handler per
		/// click.
		/// </summary>
		internal void Init()
		{
			currentOrderImageUrl = null;
			// The first order item for the current solution, then the first of its statuses whose
			// guid string equals JsonFileName; null if either is missing or Solutions is null.
			currentOrder = VirtualCCHelper.Solutions?.OrderItems.FirstOrDefault(f => f.SolutionId == VirtualCCHelper.CurrentSolutionID)?.OrderStatusList.FirstOrDefault(f => VirtualCCHelper.GetGuidString(f.guid) == VirtualCCHelper.JsonFileName);
			VirtualCCHelper.Mat_BarProfile = Resources.Load<Material>("Materials/Mat_BarProfile");
			VirtualCCHelper.Mat_BarTwo = Resources.Load<Material>("Materials/Mat_BarTwo");
			VirtualCCHelper.Mat_BarThree = Resources.Load<Material>("Materials/Mat_BarThree");
			VirtualCCHelper.Mat_Glass = Resources.Load<Material>("Materials/Mat_Glass");
			VirtualCCHelper.Mat_FlyScreen = Resources.Load<Material>("Materials/Mat_FlyScreen");//飞屏
			VirtualCCHelper.Mat_Lock = Resources.Load<Material>("Materials/Mat_Lock");//锁具
			VirtualCCHelper.Mat_Hinger = Resources.Load<Material>("Materials/Mat_Hinger");//合页

			// Texture 0 of the profile resources, used when there is no order or the order has no
			// image.
			Texture temp = Resources.Load<Texture>("Textures/Color_Profile/" + 0);
			if (currentOrder != null && currentOrder.imageUrl != null)
			{
				// A URL containing "Color_Profile" is a Resources path as written by
				// DoClick_InProfile; any other value goes through LoadImageByPath, which runs once
				// for each of the three materials.
				if (currentOrder.imageUrl.Contains("Color_Profile"))
				{
					VirtualCCHelper.Mat_BarProfile.mainTexture = Resources.Load<Texture>(currentOrder.imageUrl);
					VirtualCCHelper.Mat_BarTwo.mainTexture = Resources.Load<Texture>(currentOrder.imageUrl);
					VirtualCCHelper.Mat_BarThree.mainTexture = Resources.Load<Texture>(currentOrder.imageUrl);
				}
				else
				{
					VirtualCCHelper.Mat_BarProfile.mainTexture = VirtualCCHelper.LoadImageByPath(currentOrder.imageUrl).texture;
					VirtualCCHelper.Mat_BarTwo.mainTexture = VirtualCCHelper.LoadImageByPath(currentOrder.imageUrl).texture;
					VirtualCCHelper.Mat_BarThree.mainTexture = VirtualCCHelper.LoadImageByPath(currentOrder.imageUrl).texture;
				}
			}
			else
			{
				VirtualCCHelper.Mat_BarProfile.mainTexture = temp;
				VirtualCCHelper.Mat_BarTwo.mainTexture = temp;
				VirtualCCHelper.Mat_BarThree.mainTexture = temp;
			}

			VirtualCCHelper.Mat_FlyScreen.mainTexture = Resources.Load<Texture>("Textures/Color_FlyScreen/0");
			VirtualCCHelper.Mat_Lock.mainTexture = Resources.Load<Texture>("Textures/Color_Lock/0");
			VirtualCCHelper.Mat_Hinger.mainTexture = Resources.Load<Texture>("Textures/Color_Hinger/0");
			// The same color as glass preset 0 in DoClick_InGlass.
			VirtualCCHelper.Mat_Glass.color = new Color(0, 1, 1, 0.5f);

			// The card folders must exist before LoadColorCard writes PNG files into them.
			VirtualCCHelper.CreatePath(VirtualCCHelper.XingCaiColorCardFolderPath);
			VirtualCCHelper.CreatePath(VirtualCCHelper.SuoJuColorCardFolderPath);
			VirtualCCHelper.CreatePath(VirtualCCHelper.HeYeColorCardFolderPath);
			VirtualCCHelper.CreatePath(VirtualCCHelper.GlassColorCardFolderPath);
			VirtualCCHelper.CreatePath(VirtualCCHelper.BackGroundColorCardFolderPath);

			personalProfileColorCardPrefab = Resources.Load("Prefab/UI/ColorSetItem", typeof(GameObject)) as GameObject;
			BackGroundItemPrefab = Resources.Load("Prefab/UI/BackGroundItem", typeof(GameObject)) as GameObject;
			colorPrefab = Resources.Load("Prefab/UI/ColorSetItem", typeof(GameObject)) as GameObject;
			SuoJuHeYeItemPrefab = Resources.Load("Prefab/UI/SuoJuHeYeItem", typeof(GameObject)) as GameObject;
			rectTransform = SelfObject.GetComponent<RectTransform>();
			// Closes through IsOpenState so that the slide-down tween runs.
			hiddenBtn.OnClickAsObservable().Subscribe(_ => { IsOpenState = false; });
			officalButton.GetComponentInChildren<Text>().color = new Color(1, 0.27058825f, 0, 1);
			officalButton.OnClickAsObservable().Subscribe(_ =>
			{
				officalContent.SetActive(true);
				officalButton.GetComponentInChildren<Text>().color = new Color(1, 0.27058825f, 0, 1);
				personalContent.SetActive(false);
				personalButton.GetComponentInChildren<Text>().color = Color.black;
			});
			// Every click requests all five card lists again; shownCardPaths stops a card that is
			// already shown from getting a second item.
			personalButton.OnClickAsObservable().Subscribe(_ =>
			{
				officalContent.SetActive(false);
				officalButton.GetComponentInChildren<Text>().color = Color.black;
				personalContent.SetActive(true);
				personalButton.GetComponentInChildren<Text>().color = new Color(1, 0.27058825f, 0, 1);

				GetColorCard(LoadColorCard, VirtualCCHelper.XingcaiColorCardUrl, VirtualCCHelper.XingCaiColorInfoData, "PersonalProfileSelect/PersonalProfileGroups", VirtualCCHelper.XingCaiColorCardFolderPath, DoClick_InPersonalProfile, personalProfileColorCardPrefab);
				GetColorCard(LoadColorCard, VirtualCCHelper.SuoJuColorCardUrl, VirtualCCHelper.SuoJuColorInfoData, "PersonalLockSelect/Groups", VirtualCCHelper.SuoJuColorCardFolderPath, DoClick_InLock, SuoJuHeYeItemPrefab);
				GetColorCard(LoadColorCard, VirtualCCHelper.HeYeColorCardUrl, VirtualCCHelper.HeYeColorInfoData, "PersonalHingerSelect/Groups", VirtualCCHelper.HeYeColorCardFolderPath, DoClick_InHinger, SuoJuHeYeItemPrefab);
				GetColorCard(LoadColorCard, VirtualCCHelper.GlassColorCardUrl, VirtualCCHelper.GlassColorInfoData, "PersonalGlassSelect/Groups", VirtualCCHelper.GlassColorCardFolderPath, DoClick_InGlass, personalProfileColorCardPrefab);
				GetColorCard(LoadColorCard, VirtualCCHelper.BackGroundColorCardUrl, VirtualCCHelper.BackGroundColorInfoData, "PersonalRoomSelect/Groups", VirtualCCHelper.BackGroundColorCardFolderPath, DoClick_InRoom, BackGroundItemPrefab);

			});

			// Opens the color card editor page in the browser, with the user id in the query.
			colorCardEditButton.OnClickAsObservable().Subscribe(_ =>
			{
				Application.OpenURL("http://colorcard.example/web/#/login?user_id=" + VirtualCCHelper.ucenter_id + "&type=3&product_id=3&page=color");
			});

			Load_OutProfile();

			// oriY is taken before the 0.1 s tween moves the panel 1000 units down.
			oriY = rectTransform.position.y;
			rectTransform.DOMoveY((oriY - 1000), 0.1f);

			// RefrencePanel reactivates this object before each tween.
			SelfObject.SetActive(false);

			foreach (var child in GlassGroup)
			{
				// The foreach variable is a new copy on each pass, so each button passes itself to
				// the handler.
				child.GetComponent<Button>().onClick.AddListener(() => { DoClick_InGlass(child, null, 1, 1); });
			}
		}

		/// <summary>
		/// 加载官方自定义
		/// </summary>
		private void Load_OutProfile()
		{
			// With no ERP data, no official swatches are built.
			if (VirtualCCHelper.CurrentERPColorData != null)
			{
				for (int i = 0; i < VirtualCCHelper.CurrentERPColorData.dataList.Count; i++)
				{
					// The item name holds its index, and the click handler parses it back.
					GameObject itemObj = Instantiate(colorPrefab, groups.transform) as GameObject;
					itemObj.name = i.ToString();
					itemObj.GetComponent<Button>().onClick.AddListener(() =>
					{
						int index = int.Parse(itemObj.name);
						// Building the item reads TextureDicDB[i] without a check, so the
						// dictionary must hold each data index at that point.
						if (!VirtualCCHelper.TextureDicDB.ContainsKey(index))
							return;
						Texture profileTexture = VirtualCCHelper.TextureDicDB[index];
						// Repeat wrapping lets the texture tile along the bars.
						profileTexture.wrapMode = TextureWrapMode.Repeat;
						VirtualCCHelper.Mat_BarProfile.mainTexture = profileTexture;
						VirtualCCHelper.Mat_BarTwo.mainTexture = profileTexture;
						VirtualCCHelper.Mat_BarThree.mainTexture = profileTexture;
					});
					itemObj.GetComponentInChildren<RawImage>().texture = VirtualCCHelper.TextureDicDB[i];
					itemObj.GetComponentInChildren<Text>().text = VirtualCCHelper.CurrentERPColorData.dataList[i].name;
				}
			}
		}

		#region 点击事件

		/// <summary>
		/// Only 0 to 2 are accepted; for example, 1 loads "Textures/Color_Room/1".
		/// </summary>
		public void DoClick_InRoom(int index)
		{
			if (index < 0 || index > 2)
				return;
			VirtualCCHelper.RoomRaw.texture = Resources.Load<Texture>("Textures/Color_Room/" + (index));
		}

		/// <summary>
		/// Reuses the texture already shown in the item; the URL and sizes are not used.
		/// </summary>
		public void DoClick_InRoom(GameObject obj, string iamgeUrl, float width, float height)
		{
			Texture roomTexture = obj.GetComponentInChildren<RawImage>().texture;
			VirtualCCHelper.RoomRaw.texture = roomTexture;
		}

		/// <summary>
		/// Storing the Resources path lets Init recognize "Color_Profile" and reload it from
		/// Resources.
		/// </summary>
		public void DoClick_InProfile(string index)
		{
			Texture profileTexture = Resources.Load<Texture>("Textures/Color_Profile/" + index);
			currentOrderImageUrl = "Textures/Color_Profile/" + index;
			VirtualCCHelper.Mat_BarProfile.mainTexture = profileTexture;
			VirtualCCHelper.Mat_BarTwo.mainTexture = profileTexture;
			VirtualCCHelper.Mat_BarThree.mainTexture = profileTexture;
		}

		/// <summary>
		/// Scale is the reciprocal of the card size: width 2 and height 0.5 give a scale of (0.5,
		/// 2). Only Mat_BarProfile gets the scale; the other two bars take the texture as is.
		/// </summary>
		public void DoClick_InPersonalProfile(GameObject obj, string iamgeUrl, float width, float height)
		{
			Texture profileTexture = obj.GetComponentInChildren<RawImage>().texture;
			currentOrderImageUrl = iamgeUrl + "?x-oss-process=image/resize,m_lfit,h_350,w_100";
			VirtualCCHelper.Mat_BarProfile.SetTextureScale("_MainTex", new Vector2(1f / width, 1f / height));
			VirtualCCHelper.Mat_BarProfile.mainTexture = profileTexture;
			VirtualCCHelper.Mat_BarTwo.mainTexture = profileTexture;
			VirtualCCHelper.Mat_BarThree.mainTexture = profileTexture;
		}

		/// <summary>
		/// Index 0 and any value other than 1 or 2 give the same color.
		/// </summary>
		public void DoClick_InGlass(int index)
		{
			if (index == 0)
			{
				VirtualCCHelper.Mat_Glass.color = new Color(0, 1, 1, 0.5f);
			}
			else if (index == 1)
			{
				VirtualCCHelper.Mat_Glass.color = new Color(1, 1, 1, 0.25f);
			}
			else if (index == 2)
			{
				VirtualCCHelper.Mat_Glass.color = new Color(0.4f, 0.4f, 0.4f, 0.5f);
			}
			else
			{
				VirtualCCHelper.Mat_Glass.color = new Color(0, 1, 1, 0.5f);
			}
		}

		public void DoClick_InGlass(GameObject obj, string iamgeUrl, float width, float height)
		{
			Texture profileTexture = obj.GetComponentInChildren<RawImage>().texture;
			VirtualCCHelper.Mat_Glass.mainTexture = profileTexture;
		}

		/// <summary>
		/// There is no range check; Resources.Load returns null for a missing texture.
		/// </summary>
		public void DoClick_InLock(int index)
		{
			VirtualCCHelper.Mat_Lock.mainTexture = Resources.Load<Texture>("Textures/Color_Lock/" + index);
		}

		public void DoClick_InLock(GameObject obj, string iamgeUrl, float width, float height)
		{
			Texture profileTexture = obj.GetComponentInChildren<RawImage>().texture;
			VirtualCCHelper.Mat_Lock.mainTexture = profileTexture;
		}

		public void DoClick_InHinger(int index)
		{
			VirtualCCHelper.Mat_Hinger.mainTexture = Resources.Load<Texture>("Textures/Color_Hinger/" + index);
		}

		public void DoClick_InHinger(GameObject obj, string iamgeUrl, float width, float height)
		{
			Texture profileTexture = obj.GetComponentInChildren<RawImage>().texture;
			VirtualCCHelper.Mat_Hinger.mainTexture = profileTexture;
		}

		#endregion

		/// <summary>
		/// 获取自定义色卡
		/// </summary>
		private void GetColorCard(LoadColorCardEventHandler loadColorCard, string colorCardUrl, IColorInfoData colorInfoData,
			string goName, string path, AddClickEventHandler addClickEvent, GameObject itemPrefab)
		{
			// The callback handles both outcomes: a failed response or a non-zero code becomes an
			// exception, which is logged and also hides the loading overlay. A null body is only
			// logged.
			VirtualCCHelper.Request_GetColorCard(new OnRequestFinishedDelegate((req, res) =>
			{
				try
				{
					if (res.IsSuccess == false)
					{
						throw new Exception("获取自定义色卡失败");
					}

					// The parsed response replaces the passed-in colorInfoData for the rest of the
					// callback.
					colorInfoData = JsonConvert.DeserializeObject<IColorInfoData>(Encoding.UTF8.GetString(res.Data));
					if (colorInfoData == null)
					{
						Debug.Log("当前账户没有自定义色卡数据");
						return;
					}

					if (colorInfoData.code != 0)
					{
						throw new Exception(colorInfoData.message);
					}

					loadColorCard(goName, colorInfoData, path, addClickEvent, itemPrefab);
				}
				catch (Exception ex)
				{
					Debug.LogError("Exception:" + ex);
					AsyncLoadingSingleton.GetInstance().HideLoading();
				}
			}), colorCardUrl).Send();
		}

		/// <summary>
		/// 供用户选择的色卡
		/// </summary>
		private void LoadColorCard(string goName, IColorInfoData colorInfoData, string path, AddClickEventHandler addClick, GameObject itemPrefab)
		{
			// goName is a child path under personalContent, such as "PersonalLockSelect/Groups".
			var parent = personalContent.GetComponent<Transform>().Find(goName);
			if (colorInfoData.data.data.Count == 0)
				return;
			for (int i = 0; i < colorInfoData.data.data.Count; i++)
			{
				// A copy of i, so that each click closure keeps its own index.
				int index = i;
				// Path.GetFileName drops any folder part of the name: "cards/Oak" is saved as path
				// + "Oak.png".
				string savePath = path + Path.GetFileName(colorInfoData.data.data[index].name) + ".png";
				string loadUrl = "";
				// Room cards use the full-size file; the other cards request a resized image that
				// fits 100 by 350.
				if (goName.Contains("Room"))
				{
					loadUrl = colorInfoData.data.data[index].file_url;
				}
				else
				{
					loadUrl = colorInfoData.data.data[index].file_url + "?x-oss-process=image/resize,m_lfit,h_350,w_100";
				}
				// A card is downloaded only when there is no local copy and the remote file
				// exists; otherwise the existing PNG is reused.
				if (!VirtualCCHelper.JudgeFileExist_Local(savePath))
				{
					if (VirtualCCHelper.JudgeFileExist(loadUrl))
					{
						byte[] bytes;
						if (goName.Contains("Room"))
						{
							bytes = VirtualCCHelper.LoadImageByPath(colorInfoData.data.data[index].file_url).texture.EncodeToPNG();
						}
						else
						{
							bytes = VirtualCCHelper.LoadImageByPath(colorInfoData.data.data[index].file_url + "?x-oss-process=image/resize,m_lfit,h_350,w_100").texture.EncodeToPNG();
						}
						File.WriteAllBytes(savePath, bytes);
					}
				}
				// HashSet.Add returns false for a path already shown, so each cached file gets at
				// most one item.
				if (VirtualCCHelper.JudgeFileExist_Local(savePath) && shownCardPaths.Add(savePath))
				{
					var personalProfileColorCardItem = GameObject.Instantiate<GameObject>(itemPrefab);
					personalProfileColorCardItem.transform.SetParent(parent.transform);
					personalProfileColorCardItem.transform.localScale = Vector3.one;
					personalProfileColorCardItem.GetComponentInChildren<Text>().text = colorInfoData.data.data[index].name;
					AsyncLoadImageSingleton.Instance.LoadRawImage(personalProfileColorCardItem.GetComponentInChildren<RawImage>(), savePath);
					// The raw file_url, without the resize query; DoClick_InPersonalProfile adds
					// its own query.
					string url = colorInfoData.data.data[index].file_url;
					personalProfileColorCardItem.GetComponent<Button>().onClick.AddListener(() =>
					{
						addClick(personalProfileColorCardItem, url, colorInfoData.data.data[index].width, colorInfoData.data.data[index].height);
					});
				}
			}
		}

		/// <summary>
		/// The object is activated first even when closing, so a closed panel stays active but
		/// off-screen; opening takes 0.5 s and closing 0.35 s.
		/// </summary>
		private void RefrencePanel()
		{
			SelfObject.SetActive(true);
			if (isOpenState)
			{
				rectTransform.DOMoveY(oriY, 0.5f);
			}
			else
			{
				rectTransform.DOMoveY((oriY - 1000), 0.35f);
			}
		}
	}
}
