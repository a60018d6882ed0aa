/*
 * Runs the first-tutorial opening. A background coroutine downloads the scenario asset bundles and
 * the tutorial's part images, banner images and extra asset bundles. Meanwhile the opening fades
 * in story text with optional voices, then waits for the downloads to finish. Each download stage
 * retries after a failure message box is confirmed, and onDownloadProgress turns per-item
 * callbacks into one percentage gauge. StartDownload sets downloadFinished last and ShowOpening
 * polls it; when a tutorial step is already recorded, only that wait remains.
 */
using game.scenario.commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TutorialOpening : MonoBehaviour
{
		[SerializeField]
		private Canvas uiCanvas;

		[SerializeField]
		private GameObject textPrefab;

		[SerializeField]
		private GameObject textArea;

		[SerializeField]
		private GameObject tapScreen;

		[SerializeField]
		private GameObject downloadProgress;

		[SerializeField]
		private Text progressValue;

		[SerializeField]
		private Image progressGauge;

		[SerializeField]
		private VoiceData serifVoice;

		[SerializeField]
		private AudioClip[] voices;

		[SerializeField]
		private GameObject messageBoxPrefab;

		private bool downloadFinished;

		/// <summary>
		/// tutorialDownloadTotal counts the items of the three tutorial lists. wholeDownloadTotal
		/// adds the scenario download's total and stays -1 until the first progress callback.
		/// totalDownloadCurrent counts the progress calls so far.
		/// </summary>
		private int tutorialDownloadTotal;
		private int totalDownloadCurrent;
		private int wholeDownloadTotal;

		/// <summary>
		/// Set true as each story text starts and cleared by onTap; a cleared flag makes the
		/// current text appear at once and skips its interval.
		/// </summary>
		private bool waitForTap;

		public IEnumerator ShowOpening (ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
		{
				FirstTutorialOpeningCommand command = (FirstTutorialOpeningCommand)scenarioCommand;

				// The voice clips are loaded into the scene's voice manager before the story
				// starts playing them.
				foreach (AudioClip voice in voices)
						scenarioScene.getVoiceManager ().load (voice, false);

				downloadFinished = false;
				downloadProgress.SetActive (true);
				tapScreen.SetActive (false);
				// The download runs alongside the story, so the fade loop below and the download
				// coroutine both advance every frame.
				StartCoroutine (StartDownload (scenarioScene));

				// A step value of -1 means no tutorial step is recorded; only then are the story
				// texts and the closing tap shown.
				bool hasTutorialStep = (FirstTutorialData.GetTutorialStep () != -1);
	
				if (!hasTutorialStep) {
						foreach (FirstTutorialOpeningCommand.StoryText storyText in command.storyTextList) {
								GameObject textObject = GameObject.Instantiate (textPrefab);

								Text text = textObject.GetComponent <Text> ();
								// The lines of one story entry are joined with newlines into a
								// single Text.
								text.text = string.Join ("\n", storyText.storyText.ToArray ());
								text.transform.SetParent (textArea.transform, false);

								// Any voice still playing from the previous entry is stopped
								// before the next entry starts.
								serifVoice.stop ();
								bool hasVoice = !string.IsNullOrEmpty (storyText.voiceName);
								if (hasVoice)
										serifVoice.playVoice (storyText.voiceName);
								waitForTap = true;

								float duration = storyText.durationSeconds;
								if (duration == 0.0f)
										duration = 4.0f;

								float time = duration;
								// The alpha step is applied per frame and assumes 60 frames per
								// second. A 4 second duration gives a step of 1/240, so a text
								// starting at alpha 0 needs 240 frames, which is four seconds only
								// at 60 fps.
								float delta = 1.0f / (time * 60.0f);

								while (true) {
										Color textColor = text.color;
										float alpha = text.color.a;
										alpha += delta;

										if (alpha >= 1.0f)
												alpha = 1.0f;

										bool finish = false;

										if (alpha >= 1.0f)
												finish = true;

										// With a voice, a fully opaque text still waits until the
										// voice stops playing.
										if (hasVoice) {
												if (finish) {
														if (serifVoice.isPlaying ())
																finish = false;
												}
										}
					
										// A tap ends the entry immediately, forcing full alpha on
										// this frame.
										if (!waitForTap)
												finish = true;

										if (finish)
												alpha = 1.0f;

										text.color = new Color (textColor.r, textColor.g, textColor.b, alpha);
					
										if (finish)
												break;

										yield return null;
								}
				
								// The pause between entries is skipped when the entry was tapped
								// through.
								if (storyText.intervalSeconds > 0 && waitForTap)
										yield return new WaitForSeconds (storyText.intervalSeconds);
						}
				}
		
				// Waits for StartDownload to set downloadFinished, even when the story ends first.
				while (!downloadFinished)
						yield return null;

				if (!hasTutorialStep) {
						downloadProgress.SetActive (false);
						tapScreen.SetActive (true);
						// Both waits run as coroutines on the scenario scene and are awaited in
						// order: first the tap, then ExecFadeOutBlack with 0.2.
						yield return scenarioScene.StartCoroutine (scenarioScene.WaitForTap (true));
						yield return scenarioScene.StartCoroutine (scenarioScene.scenarioMode.ExecFadeOutBlack (0.2f, null));
				}
		
				// The canvas is hidden in both branches, once downloading is complete.
				uiCanvas.gameObject.SetActive (false);
		}

		List<string> GetTutorialPartsImageList ()
		{
				List<string> imagePathList = new List<string> ();

				Action<string> addPartsImagePath = delegate(string imagePath) {
						if (!imagePathList.Contains (imagePath))
								imagePathList.Add (imagePath);
				};

				Action<string> addUserTruckPartsImagePath = delegate(string partsAssetBundleName) {
						// Example: an asset bundle name of parts/abc.unity3d yields
						// images/parts/abc_s.png, while a name whose file part is blank adds
						// nothing.
						string partsName = Path.GetFileNameWithoutExtension (partsAssetBundleName);
						if (partsName.Equals ("blank"))
								return;
			
						string imagePath = "images/parts/" + partsName + "_s.png";
			
						if (!imagePathList.Contains (imagePath))
								imagePathList.Add (imagePath);
				};

				// ユーザートラック
				PartsInfoList userTruckPartsInfo = FirstTutorialData.GetUserTruckPartsInfo ();
				addUserTruckPartsImagePath (userTruckPartsInfo.cabin.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.mirrorStay.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.andon.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.frontBumper.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.sideBumper.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.hako.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.hakoe.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.rocket.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.chassis.assetBundleName);
				addUserTruckPartsImagePath (userTruckPartsInfo.visor.assetBundleName);
		
				// 追加パーツはとりあえずサルっちの画像のみ
				string[] partsList = new string[] {
						"images/parts/10900600_l.png",	// サルっち
				};

				foreach (string imagePath in partsList)
						addPartsImagePath (imagePath);

				return imagePathList;
		}
	
	
		List<string> GetTutorialBannerImageList ()
		{
				List<string> imagePathList = new List<string> ();

				// addImagePath keeps the first occurrence of each path; the fixed banner path
				// below is added without this check.
				Action<string> addImagePath = delegate(string imagePath) {
						if (!imagePathList.Contains (imagePath))
								imagePathList.Add (imagePath);
				};
	
		
				// A null banner list leaves only the fixed entry added below.
				List<mypageApi.bannerInfo> gachaBannerInfo = FirstTutorialData.GetGachaBannerInfo ();
				if (gachaBannerInfo != null) {
						foreach (mypageApi.bannerInfo bannerInfo in gachaBannerInfo) 
								addImagePath (bannerInfo.imageUrlBack);
				}

				// Urlのないバナーはasset bundle化されているので、一部だけ手動で追加する
				// 説明、フレームはasset bundle化されてるので、上の取得対象にはない
				imagePathList.Add ("images/banner/GachaBanner_Bronze.png");

				return imagePathList;
		}

		List<string> GetTutorialBattleLogImageList ()
		{
				List<string> imageUrlList = new List<string> ();

				// A null result gives an empty list; otherwise the list holds exactly five entries
				// in this order, including any null or empty ones.
				tutorialApi.BattleLogImages battleLogImages = FirstTutorialData.GetBattleLogImageUrlList ();
				if (battleLogImages != null) {
						imageUrlList.Add (battleLogImages.my_truck_1);
						imageUrlList.Add (battleLogImages.my_truck_2);
						imageUrlList.Add (battleLogImages.ally_truck_1);
						imageUrlList.Add (battleLogImages.ally_truck_2);
						imageUrlList.Add (battleLogImages.enemy_truck);
				}

				return imageUrlList;
		}
	
		List<string> GetTutorialAssetBundlePathList ()
		{
				// チュートリアルで表示するアセットをセットしたリスト
				List<string> assetBundlePathList = new List<string> ();

				// ■ 内部処理用のメソッド
		
				// 指定したパスのアセットをダウンロード対象に追加する
				Action<string> addAssetBundlePath = delegate(string assetBundlePath) {
						// Null or empty bundle names are skipped, and each path is kept once, in
						// first-seen order.
						if (!string.IsNullOrEmpty (assetBundlePath)) {
								if (!assetBundlePathList.Contains (assetBundlePath))
										assetBundlePathList.Add (assetBundlePath);
						}
				};
		
				// 会社員のパーツ情報のアセットバンドル情報をセットする
				Action<PartsInfoList> addPartsAssetList = delegate(PartsInfoList list) {
			
						string[] assetList = new string[] {
								list.cabin.assetBundleName,
								list.mirrorStay.assetBundleName,
								list.andon.assetBundleName,
								list.frontBumper.assetBundleName,
								list.sideBumper.assetBundleName,
								list.hako.assetBundleName,
								list.hakoe.assetBundleName,
								list.rocket.assetBundleName,
								list.chassis.assetBundleName,
								list.visor.assetBundleName,
						};
			
						foreach (string assetBundlePath in assetList)
								addAssetBundlePath (assetBundlePath);
				};
		
		
				//  アバターのアセットバンドル情報をセットする
				Action<AvatarPartsInfoList> addAvatarAssetList = delegate(AvatarPartsInfoList list) {
						string[] assetList = new string[] {
								list.doll.assetBundleName,
								list.bottoms.assetBundleName,
								list.glasses.assetBundleName,
								list.hair.assetBundleName,
								list.faceLine.assetBundleName,
								list.shoes.assetBundleName,
								list.tops.assetBundleName,
								list.hat.assetBundleName,
								list.inner.assetBundleName,
								list.rightWeapon.assetBundleName,
								list.leftWeapon.assetBundleName,
								list.faceLook.assetBundleName,
								list.mask.assetBundleName,
								list.faceType.assetBundleName,
								list.groves.assetBundleName,
								list.socks.assetBundleName,
								list.earrings.assetBundleName,
								list.leftHand.assetBundleName,
								list.rightHand.assetBundleName,
								list.necklace.assetBundleName,
								list.background.assetBundleName,
						};

						foreach (string assetBundlePath in assetList) {
								addAssetBundlePath (assetBundlePath);
						}
				};
		
				// ■ 設定処理

				// ユーザートラック
				PartsInfoList userTruckPartsInfo = FirstTutorialData.GetUserTruckPartsInfo ();
				// Debug.Assert does not stop execution; a null value would still throw
				// NullReferenceException inside addPartsAssetList.
				Debug.Assert (userTruckPartsInfo != null);
				addPartsAssetList (userTruckPartsInfo);
		
				// 会社員トラック
				PartsInfoList companyLeaderPartsInfo = FirstTutorialData.GetCompanyLeaderPartsInfo ();
				Debug.Assert (companyLeaderPartsInfo != null);
				addPartsAssetList (companyLeaderPartsInfo);

				// ユーザートラックのパイロットのアバター(male)
				AvatarPartsInfoList maleAvatarPartsInfoList = FirstTutorialData.GetMaleAvatarPartsInfoList ();
				Debug.Assert (maleAvatarPartsInfoList != null);
				addAvatarAssetList (maleAvatarPartsInfoList);
		
				// ユーザートラックのパイロットのアバター(female)
				AvatarPartsInfoList femaleAvatarPartsInfoList = FirstTutorialData.GetFemaleAvatarPartsInfoList ();
				Debug.Assert (femaleAvatarPartsInfoList != null);
				addAvatarAssetList (femaleAvatarPartsInfoList);
		
				// 会社員トラックのパイロットのアバター
				AvatarPartsInfoList companyLeaderAvatarPartsInfoList = FirstTutorialData.GetCompanyLeaderAvatarPartsInfoList ();
				Debug.Assert (companyLeaderAvatarPartsInfoList != null);
				addAvatarAssetList (companyLeaderAvatarPartsInfoList);
		
		
				// 追加のパーツ・サルっち
				string path = "AssetBundles/Android/";
		
				// Voice
				//subordinate_special_login voice
				assetBundlePathList.Add (path + "Sounds/Voice/voice_178.unity3d");

				// Sprite
				assetBundlePathList.Add (path + "SummonGirl/Sprite/battle_salmongirl_10900600.unity3d");
		
		
				// The two fixed bundle paths above are appended without the empty or duplicate
				// check.
				return assetBundlePathList;
		}

		IEnumerator StartDownload (ScenarioModeScene scenarioScene)
		{
				List<string> tutorialPartsImageList = GetTutorialPartsImageList ();
				List<string> tutorialBannerImageList = GetTutorialBannerImageList ();
				List<string> tutorialAssetBundlePathList = GetTutorialAssetBundlePathList ();
		
				// ダウンロード総数を計算するのは別途ダウンロードしているパーツ画像の取得が完了してから
				wholeDownloadTotal = -1;

				// This sum is the tutorial share of the gauge's denominator; the scenario
				// download's share is added on the first progress call.
				tutorialDownloadTotal = tutorialPartsImageList.Count + tutorialBannerImageList.Count + tutorialAssetBundlePathList.Count;
				totalDownloadCurrent = 0;
		
				bool waitForMessageBox = true;
		
				// The OK callback clears waitForMessageBox, which releases the wait loop of
				// whichever stage failed.
				Action showMessageBox = delegate() {
						GameObject messageBoxObject = MessageBox.ShowMessageBox (messageBoxPrefab, uiCanvas.transform, "ダウンロードに失敗しました", "通信環境のよい状態でもう一度お試しください。", 
			"OK", string.Empty, string.Empty, true, false, false, () => {
								waitForMessageBox = false;
						});
						messageBoxObject.transform.SetParent (uiCanvas.transform, false);
				};
		
				bool downloadError = false;
		
				// scenarioModeSceneのアセットダウンロード処理
				while (true) { 
						// Each attempt restarts the counter at 0, so a failed partial attempt is
						// not counted twice.
						totalDownloadCurrent = 0;
						downloadError = false;
			
						// downloadAssetBundles reports progress through onDownloadProgress; here
						// only its error callback matters, because it flags a retry.
						yield return StartCoroutine (
					scenarioScene.downloadAssetBundles (
						() => {
						}, 
						onDownloadProgress, 
						() => {
						}, 
						(string e) => {
							downloadError = true;
						} , 
						true)
					);
			
						// On failure the user must confirm the message box, and then the whole
						// stage runs again; there is no retry limit.
						if (downloadError) {
								waitForMessageBox = true;
								showMessageBox ();
								while (waitForMessageBox)
										yield return null;
						} else {
								break;
						}
				}
		
				// チュートリアル用の追加ダウンロード

				// パーツのダウンロード
				int currentTotalDownloadCurrent = totalDownloadCurrent;
				while (true) {
						// Restoring the count saved before this stage keeps each retry starting
						// from the same point; for example, if the scenario stage ended at 70, a
						// retried parts stage restarts from 70.
						totalDownloadCurrent = currentTotalDownloadCurrent;
						downloadError = false;
			
						yield return StartCoroutine (
								StartTutorialPartsImageDownload (
						tutorialPartsImageList, 
						onDownloadProgress, 
						(string e) => {
							downloadError = true;
						}));
			
						if (downloadError) {
								waitForMessageBox = true;
								showMessageBox ();
								while (waitForMessageBox)
										yield return null;
						} else {
								break;
						}
				}

				// バナーのダウンロード
				currentTotalDownloadCurrent = totalDownloadCurrent;
				while (true) {
						totalDownloadCurrent = currentTotalDownloadCurrent;
						downloadError = false;
			
						yield return StartCoroutine (
								StartTutorialBannerImageDownload (
						tutorialBannerImageList, 
						onDownloadProgress, 
						(string e) => {
							downloadError = true;
						}));
			
						if (downloadError) {
								waitForMessageBox = true;
								showMessageBox ();
								while (waitForMessageBox)
										yield return null;
						} else {
								break;
						}
				}
		
				// アセットバンドルのダウンロード
				currentTotalDownloadCurrent = totalDownloadCurrent;
				while (true) {
						totalDownloadCurrent = currentTotalDownloadCurrent;
						downloadError = false;
			
						yield return StartCoroutine (
									StartTutorialAssetBundleDownload (
						tutorialAssetBundlePathList, 
						onDownloadProgress, 
						(string e) => {
							downloadError = true;
						}));
			
						if (downloadError) {
								waitForMessageBox = true;
								showMessageBox ();
								while (waitForMessageBox)
										yield return null;
						} else {
								break;
						}
				}
		
				// downloadFinished is set last, after the gauge is hidden, which releases
				// ShowOpening's wait loop.
				downloadProgress.SetActive (false);
				downloadFinished = true;
		}

		IEnumerator StartTutorialPartsImageDownload (List<string> tutorialPartsImageList, Action<int, int> downloadProgress, Action<string> onDownloadError)
		{
				int current = 0;
				foreach (string path in tutorialPartsImageList) {
						bool downloadError = false;

						Action<Texture2D> onLoadFinish = (Texture2D t) => {
								if (t != null) {
										// Only successful textures advance the count; passing 0 as
										// the second argument adds no extra total in
										// onDownloadProgress.
										++current;
										downloadProgress (current, 0);
								} else {
										// A null texture counts as a failure, and an empty string
										// is passed as the error message.
										downloadError = true;
										if (onDownloadError != null)
												onDownloadError (string.Empty);
								}
						};

						yield return StartCoroutine (
								ImageCacheManager.DownloadPartsImage (
							path, 
							ImageCacheManager.ModifiedCheckPolicy.CheckPolicyForce, 
							new ImageCacheManager.DownloadImageCallback (onLoadFinish), null
						)
					);

						// The first failure ends the loop, so a retry starts again from the first
						// path of the list.
						if (downloadError)
								yield break;
				}
		}

		IEnumerator StartTutorialBannerImageDownload (List<string> tutorialPartsImageList, Action<int, int> downloadProgress, Action<string> onDownloadError)
		{
				int current = 0;
				foreach (string path in tutorialPartsImageList) {
						bool downloadError = false;
			
						Action<Texture2D> onLoadFinish = (Texture2D t) => {
								if (t != null) {
										++current;
										downloadProgress (current, 0);
								} else {
										downloadError = true;
										if (onDownloadError != null)
												onDownloadError (string.Empty);
								}
						};
			
						yield return StartCoroutine (
								ImageCacheManager.DownloadBannerImage (
							path, 
							ImageCacheManager.ModifiedCheckPolicy.CheckPolicyForce, 
							new ImageCacheManager.DownloadImageCallback (onLoadFinish), null
						)
					);
			
						if (downloadError)
								yield break;
				}
		}
		
		/// <summary>
		/// Follows the same flow as the parts and banner downloads, but goes through
		/// DownloadUiImage.
		/// </summary>
		IEnumerator StartTutorialBattleLogImageDownload (List<string> tutorialBattleLogImageList, Action<int, int> downloadProgress, Action<string> onDownloadError)
		{
				int current = 0;
				foreach (string path in tutorialBattleLogImageList) {
						bool downloadError = false;

						Action<Texture2D> onLoadFinish = (Texture2D t) => {
								if (t != null) {
										++current;
										downloadProgress (current, 0);
								} else {
										downloadError = true;
										if (onDownloadError != null)
												onDownloadError (string.Empty);
								}
						};

						yield return StartCoroutine (
								ImageCacheManager.DownloadUiImage (
								path, 
								ImageCacheManager.ModifiedCheckPolicy.CheckPolicyForce, 
								new ImageCacheManager.DownloadImageCallback (onLoadFinish), null
						)
					);

						if (downloadError)
								yield break;
				}
		}

		IEnumerator StartTutorialAssetBundleDownload (List<string> tutorialAssetBundlePathList, Action<int, int> downloadProgress, Action<string> onDownloadError)
		{
				int current = 0;

				// scenarioModeSceneのアセットダウンロード処理
				foreach (string path in tutorialAssetBundlePathList) {
						bool downloadError = false;
			
						Action<string> onError = delegate(string e) {
								downloadError = true;
								if (onDownloadError != null)
										onDownloadError (e);
						};
			
						IEnumerator coroutine = AssetBundleManager.getAssetBundle (path, onError, false);
		
						yield return StartCoroutine (coroutine); 

						if (downloadError)
								yield break;
			
						// Once the enumerator finishes, Current holds the last value
						// getAssetBundle yielded, which is read here as the bundle.
						AssetBundle bundle = coroutine.Current as AssetBundle;
			
						// The assert does not stop execution, so a null bundle is still counted as
						// progress below.
						Debug.Assert (bundle != null, "could'nt download asset bundle '" + path + "'.");
			
						current += 1;
						downloadProgress (current, 0);
				}
		}

		void onDownloadProgress (int current, int total)
		{
				// The current argument is ignored; every call counts as one finished item.
				++totalDownloadCurrent;

				// The first call fixes the denominator for the whole run, including later retries;
				// the tutorial stages pass 0 as the total.
				if (wholeDownloadTotal == -1)
						wholeDownloadTotal = tutorialDownloadTotal + total;

				// Example: a tutorialDownloadTotal of 30 plus a first total of 70 gives 100, so
				// after 25 calls the label shows 25% and the gauge fill is 0.25. The int cast
				// truncates, so 2 of 3 shows 66%.
				progressValue.text = ((int)((float)totalDownloadCurrent / wholeDownloadTotal * 100)) + "%";
				progressGauge.fillAmount = (float)totalDownloadCurrent / wholeDownloadTotal;
		}

		public void onTap ()
		{
				// Clears waitForTap, so the story text being faded in completes on the fade loop's
				// next pass.
				waitForTap = false;
		}
}
