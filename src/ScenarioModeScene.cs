/*
 * Runs a scenario as a coroutine. ExecuteScenario can first download the voice and character asset
 * bundles the commands refer to while it drives delayed loading messages, then it loads a prefab
 * named after the scenario. It then walks the command list and runs each command by reflection on
 * a method whose name equals GetCommandName, found on this class or on the first listed component
 * that declares it. Commands can jump with SetNextCommand or stop with AbortScenario.
 * additionalScenarioComponents is shared state: it gates commands, supplies handler methods and is
 * torn down at the end together with any additively loaded scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
using game.scenario.commands;
using UnityEngine.SceneManagement;
public class ScenarioModeScene : MonoBehaviour {
    /// <summary>
    /// GetCommandName is the method name ExecuteScenarioCommand looks up, so this command runs
    /// LoadSceneComponent below with the command as its one argument.
    /// </summary>
    public class LoadSceneComponentCommand : ScenarioCommandBase {
        public override string GetCommandName() {
            return "LoadSceneComponent";
        }

        public string componentName;
    }

    /// <summary>
    /// Resolved by name to UnloadSceneComponent below.
    /// </summary>
    public class UnloadSceneComponentCommand : ScenarioCommandBase {
        public override string GetCommandName() {
            return "UnloadSceneComponent";
        }
        public string componentName;
    }

    /// <summary>
    /// Resolved by name to LoadAdditionalScene below.
    /// </summary>
    public class LoadAdditionalSceneCommand : ScenarioCommandBase {
        public override string GetCommandName() {
            return "LoadAdditionalScene";
        }
        public string sceneName;
    }


    /// <summary>
    /// Set by WaitForTap and cleared in Update on the first Fire1 press, which releases the waiting
    /// coroutine.
    /// </summary>
    bool waitForTap;
    ScenarioData scenario;
    [SerializeField]
    public ScenarioMode scenarioMode;
    [SerializeField]
    DecopriSoundManager voiceManager;
    /// <summary>
    /// Jump target set by SetNextCommand while a command runs; ExecuteScenario consumes it and
    /// resets it to null.
    /// </summary>
    ScenarioCommandBase nextCommand;
    /// <summary>
    /// Candidates for command gating and handler lookup, in insertion order; scenarioMode is always
    /// first once ExecuteScenario starts.
    /// </summary>
    List<MonoBehaviour> additionalScenarioComponents;
    /// <summary>
    /// Names of additively loaded scenes; components whose object name is listed here are left to
    /// the scene unload instead of being destroyed.
    /// </summary>
    List<string> additionalScenarioNames;
    /// <summary>
    /// A listed component implementing this can veto any command by returning false, and the
    /// command is then skipped.
    /// </summary>
    public interface IScenarioCommandExecuter {
        bool CanExecuteCommand(ScenarioCommandBase command);
    }
    bool abortScenario = false;
    /// <summary>
    /// downloadCompleted and scenarioStarted let the loading messages scheduled with Invoke do
    /// nothing once they fire late.
    /// </summary>
    bool downloadCompleted; 
    bool scenarioStarted;
    /// <summary>
    /// Handlers are polled when the command list ends; any false keeps the scenario open for
    /// another frame.
    /// </summary>
    public delegate bool quieyExitScenarioHandlerDelegate();
    quieyExitScenarioHandlerDelegate quieyExitScenarioHandler;
    public bool ScenarioAborted { get { return abortScenario; } }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (waitForTap && Input.GetButtonDown("Fire1"))
			waitForTap = false;
	}
    public void addQuieyExitScenarioHandler( quieyExitScenarioHandlerDelegate handler ) {
        quieyExitScenarioHandler += handler;
    }
    public void removeQuieyExitScenarioHandler( quieyExitScenarioHandlerDelegate handler ) {
        quieyExitScenarioHandler -= handler;
    }
    public void AbortScenario() {
        abortScenario = true;
    }

    /// <summary>
    /// Needs scenario to be set by ExecuteScenario. Commands with an empty id never match, and Find
    /// returns null for an unknown id, so such a call causes no jump.
    /// </summary>
    public void SetNextCommand(string commandId) {
		nextCommand = scenario.scenarioCommands.Find (
			delegate(ScenarioCommandBase obj) {
				return (string.IsNullOrEmpty (obj.CommandId) == false
					&& string.Equals (obj.CommandId, commandId));
			}
		);

	}

    void ShowLoadingPanel() {
        if (downloadCompleted == false && scenarioStarted == false) {
            scenarioMode.ShowLoadingPanel();
        }
    }

    void ShowLoading() {
        if (downloadCompleted == false && scenarioStarted == false) {
            scenarioMode.ShowLoading();
        }
    }

    void ShowDownloading() {
        if (downloadCompleted == false && scenarioStarted == false) {
            scenarioMode.ShowDownloading();
        }
    }

    /// <summary>
    /// Downloads one bundle per character in turn and reports progress as (done, total). A
    /// character counts as loaded only when a non-null texture arrives; its sprite uses a
    /// bottom-left pivot and 100 pixels per unit. On a failure the bundle path is reported, and
    /// unless breakOnError stops the loop, progress still advances past the failed entry.
    /// </summary>
    IEnumerator downloadScenrioCharacterAssetBundles(Dictionary<ScenarioCharacters, string> assetBundleList, Action<int , int > downloadProgress, Action<string> onDownloadError, bool breakOnError) {
        int total = assetBundleList.Keys.Count;
        if (downloadProgress != null) {
            downloadProgress( 0, total );
        }
		int progress = 0;
		foreach(ScenarioCharacters character in assetBundleList.Keys){
			bool loaded = false;
			yield return StartCoroutine (scenarioMode.downloadScenrioCharacterAssetBundle(character, assetBundleList[character],(Texture2D t)=>{
                if( t == null ) {
                    return;
                }
                loaded = true;
                Sprite sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0,0),100.0f);
                if( sprite != null ) {
				    scenarioMode.RegistScenarioCharacterImage(character, sprite);
                }
			}));
			if (!loaded) {
				if (onDownloadError != null) {
					onDownloadError(assetBundleList[character]);
				}
				if (breakOnError) {
					yield break;
				}
			}

            ++progress;
            if (downloadProgress != null) {
                downloadProgress(progress, total);
            }
		} // for
	}

	/// <summary>
	/// Shifts character progress onto the overall scale: with 3 voice bundles and 2 characters, a
	/// local report of (1, 2) becomes (4, 5).
	/// </summary>
	IEnumerator StartdownloadScenrioCharacterAssetBundles(Dictionary<ScenarioCharacters, string> assetBundleList, int startProgress, int total, Action<int, int> downloadProgress, Action<string> onDownloadError, bool breakOnError) {
        yield return StartCoroutine(downloadScenrioCharacterAssetBundles(assetBundleList, (current_, total_) => {
            if (downloadProgress != null) {
                downloadProgress(startProgress + current_, total);
            }
        }, onDownloadError, breakOnError));
    }

	/// <summary>
	/// Forwards voice loading progress, offset by startProgress, against the overall total.
	/// </summary>
	IEnumerator StartDownloadVoiceAssetBundles( int startProgress, int total, Action<int, int> downloadProgress, Action<string> onDownloadError = null) {
		yield return StartCoroutine (voiceManager.load (null, (int current_, int total_) => {
			if (downloadProgress != null) {
				downloadProgress (startProgress + current_, total);
			}
		}, false, onDownloadError, true, true)); 
	}

	/// <summary>
	/// Runs before every command and loads any voice bundle for it that voiceManager does not yet
	/// hold. Every asset in such a bundle is cast to AudioClip, so a bundle containing anything
	/// else throws.
	/// </summary>
	IEnumerator EnsureScenarioVoice(ScenarioCommandBase command){
		List<string> assetBundleList = GetVoiceAssetBundleList( command );
		foreach( string abPath in assetBundleList ) {
			if (voiceManager.hasSoundData (abPath)) {
				continue;
			}
			string loadPathBase = "AssetBundles/Android/";
			string loadPath = loadPathBase + abPath;
            IEnumerator loader = AssetBundleManager.getAssetBundle(loadPath,null,true);
            yield return StartCoroutine(loader);
            // The bundle is read from the loader's Current after it finishes; a missing or
            // non-AssetBundle value gives null and reaches the assertion.
            var bundle = loader.Current as AssetBundle;
			if (bundle != null) {
				AssetBundleRequest request = bundle.LoadAllAssetsAsync ();
				while (!request.isDone) {
					yield return null;
				}
				var assets = request.allAssets;
				foreach (UnityEngine.Object a in assets) {
					voiceManager.load ((AudioClip)a, false);
				}
			} else {
				Debug.Assert (false);
			}
		}
	}

    /// <summary>
    /// シナリオ用アセットをダウンロードする
    /// </summary>
    /// <param name="downloadStarted">ダウンロードが必要な場合開始される</param>
    /// <param name="downloadProgress">ダウンロードの進捗状況</param>
    /// <param name="downloadFinished">ダウンロードが完了した</param>
    /// <param name="onDownloadError">ダウンロードに失敗した(後でdownloadFinishedが呼ばれる)</param>
    /// <param name="breakOnError">ダウンロードに失敗したら中断する</param>
    public IEnumerator downloadAssetBundles(Action downloadStarted, Action<int, int> downloadProgress, Action downloadFinished, Action<string> onDownloadError, bool breakOnError) {
        // Reset so that loading messages scheduled by the caller can show again while this
        // download runs.
        downloadCompleted = false;
		bool downloading = false;
		List<string> voiceAssetBundleList = GetVoiceAssetBundleList( scenario );
		Dictionary<ScenarioCharacters, string> characterAssetBundles = GetScenarioCharacterAssetBundleList( scenario );
		// Duplicate voice paths are counted, because the voice list is not de-duplicated.
		int total = voiceAssetBundleList.Count + characterAssetBundles.Count;
		int progress = 0;
		bool downloadError = false;
		voiceManager.clearSoundDataPath ();
		voiceManager.setSoundDataPathList (voiceAssetBundleList);
		// The voice phase runs only when voiceManager reports sound data for the path list just
		// set.
		if (voiceManager.hasSoundData ()) {
			downloading = true;
			if (downloadStarted != null) {
				downloadStarted ();
			}
			// Yielding the enumerator directly lets Unity run it as a nested coroutine, so this
			// waits for it to finish.
			yield return StartDownloadVoiceAssetBundles (progress, total, downloadProgress, e=>{
				downloadError = true;
				if( onDownloadError != null ){
					onDownloadError( e );
				}
			});
			if (downloadError) {
				if (breakOnError) {
					yield break;
				}
			}
		}
		// Progress moves past every voice entry even when the voice phase was skipped, so the
		// character phase starts at the same offset either way.
		progress += voiceAssetBundleList.Count;
		// The downloading flag makes downloadStarted fire at most once across both phases.
		if (characterAssetBundles.Count > 0 && !downloading) {
			downloading = true;
			if (downloadStarted != null) {
				downloadStarted ();
			}
		}
		// Cleared so that a voice failure ignored without breakOnError does not count as a
		// character failure.
		downloadError = false;
		yield return StartCoroutine (StartdownloadScenrioCharacterAssetBundles (characterAssetBundles, progress, total, downloadProgress, e=>{
			downloadError = true;
			if( onDownloadError != null ){
				onDownloadError( e );
			}
		}, breakOnError));
		// A break here skips downloadFinished; without breakOnError, downloadFinished still runs
		// after errors.
		if (downloadError) {
			if (breakOnError) {
				yield break;
			}
		}

        if (downloadFinished != null) {
            downloadFinished();
        }
	}

    public virtual IEnumerator ExecuteScenario(ScenarioData scenario) {
        this.scenario = scenario;
        scenarioStarted = false;
        if (scenario.customAssetBundleDownload == false) { 
            scenarioMode.ShowLoadingPanel();
            // The loading text appears after 1 second and the downloading text 5 seconds after a
            // download starts. Finishing sets downloadCompleted and cancels the pending
            // downloading text, and errors are passed as non-fatal.
            Invoke("ShowLoading", 1.0f);
            yield return StartCoroutine(downloadAssetBundles(()=> {
                Invoke("ShowDownloading", 5.0f);
            }, (current, total)=> {
                scenarioMode.UpdateDownloadProgress(current, total);
            }, ()=> {
                downloadCompleted = true;
                CancelInvoke("ShowDownloading");
            }, null, false));
        }
        scenarioStarted = true;
        scenarioMode.HideLoading();
		// The list is rebuilt with scenarioMode first, so it is consulted first for both gating
		// and handlers. The prefab named after the scenario is loaded next.
		additionalScenarioComponents = new List<MonoBehaviour>();
		additionalScenarioComponents.Add (scenarioMode);
		yield return StartCoroutine( LoadSceneComponentByName (scenario.scenarioName));
		nextCommand = null;

		IEnumerator<ScenarioCommandBase> scenarioEnumerator = this.scenario.scenarioCommands.GetEnumerator ();
        scenarioEnumerator.MoveNext();
		ScenarioCommandBase currentCommand = scenarioEnumerator.Current;
		while (true) {
			// A jump rescans from the head until a command equals nextCommand. If none does, the
			// scan stops on the last command, which is then run.
			if (nextCommand != null) {
				scenarioEnumerator = this.scenario.scenarioCommands.GetEnumerator ();
				scenarioEnumerator.MoveNext ();
				currentCommand = scenarioEnumerator.Current;
                while ( currentCommand.Equals( nextCommand) == false) {
					if (scenarioEnumerator.MoveNext () == false) {
						break;
					}
					currentCommand = scenarioEnumerator.Current;
				}
				nextCommand = null;
			} else {
				currentCommand = scenarioEnumerator.Current;
			}
			if (currentCommand != null) {
				yield return StartCoroutine (EnsureScenarioVoice (currentCommand));
				yield return StartCoroutine (ExecuteScenarioCommand (currentCommand));
                // An abort skips the exit query but still runs the cleanup below.
                if( ScenarioAborted) {
                    break;
                }
			}
            // A pending jump keeps the enumerator in place, because the branch above repositions
            // it on the next pass.
            if ( nextCommand == null && scenarioEnumerator.MoveNext () == false) {
                if (quieyExitScenarioHandler != null) {
                    // Every handler is polled; the first false waits one frame and restarts the
                    // poll. The scenario exits once a full pass sees no false, or once all
                    // handlers have been removed.
                    while (true) {
                        var canExitScenario = true;
                        foreach (var d in quieyExitScenarioHandler.GetInvocationList()) {
                            var quieryCanExitScenario = (bool)d.DynamicInvoke();
                            if ( quieryCanExitScenario == false ) {
                                canExitScenario = false;
                                yield return null;
                                break;
                            }
                            if( quieyExitScenarioHandler == null ) {
                                break;
                            }
                        }
                        if( canExitScenario == true ) {
                            break;
                        }
                    }
                }
				break;
			}
		}
        // Every listed component whose object name is not an additive scene name, including
        // scenarioMode added at the start, has its GameObject destroyed. The additive scenes are
        // then unloaded by name.
        if (additionalScenarioComponents != null) {
            foreach (MonoBehaviour m in additionalScenarioComponents) {
                if( m == null ) {
                    Debug.Assert(false);
                }
                if (additionalScenarioNames != null && additionalScenarioNames.Contains(m.name)) {
                }
                else {
                    GameObject.Destroy(m.gameObject);
                }
            }
            additionalScenarioComponents.Clear();
        }
        if (additionalScenarioNames != null) {
            foreach (string sceneName in additionalScenarioNames) {
                SceneManager.UnloadScene(sceneName);
            }
            additionalScenarioNames.Clear();
        }
	}

	/// <summary>
	/// Any gating component returning false ends this call without running the command. GetMethod
	/// by name alone needs the name to match a single instance method on each type it searches.
	/// </summary>
	public IEnumerator ExecuteScenarioCommand(ScenarioCommandBase command){
		foreach (MonoBehaviour m in additionalScenarioComponents) {
			ScenarioModeScene.IScenarioCommandExecuter s = m as ScenarioModeScene.IScenarioCommandExecuter;
			if( s != null ) {
				if( s.CanExecuteCommand (command) == false) {
					yield break;
				}
			}
		}
		MethodInfo methodInfo = GetType().GetMethod(command.GetCommandName(), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance );
		// Handlers on this class take only the command, and the command's runtime type must fit
		// the parameter or Invoke throws.
		if (methodInfo != null) {
			//ここのMonoBehaviourではCommandClassで定義された型にはならないので、ここで型を合わせる
			IEnumerator ie = methodInfo.Invoke ( this, new object[1]{ command} ) as IEnumerator;
            yield return StartCoroutine(ie);
		} else {
			IEnumerator ie = null;
			// Handlers on listed components take (this, command); only the first component
			// declaring the name is used, and a null result is not started.
			foreach (MonoBehaviour m in additionalScenarioComponents) {
				methodInfo = m.GetType ().GetMethod (command.GetCommandName (), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (methodInfo != null) {
					//同上
					ie = methodInfo.Invoke (m, new object[2] { this, command }) as IEnumerator;
					break;
				}
			}
			if (ie != null) {
				yield return StartCoroutine (ie);
			}
		}
	}

    /// <summary>
    /// The scene must contain an active GameObject named like the scene that carries a component
    /// whose type name is the scene name. Otherwise nothing is recorded and the scene is not
    /// unloaded at the end.
    /// </summary>
    public IEnumerator LoadAdditionalScene(LoadAdditionalSceneCommand command) {
        yield return SceneManager.LoadSceneAsync(command.sceneName, LoadSceneMode.Additive);
        var g = GameObject.Find(command.sceneName);
        if (g != null) {
            var m = g.GetComponent(command.sceneName) as MonoBehaviour;
            if (m != null) {
                if (additionalScenarioComponents == null) {
                    additionalScenarioComponents = new List<MonoBehaviour>();
                }
                additionalScenarioComponents.Add(m);
                if (additionalScenarioNames == null) {
                    additionalScenarioNames = new List<string>();
                }
                additionalScenarioNames.Add(command.sceneName);
            }
        }
    }

    /// <summary>
    /// Returns the first match in list order. The list must already exist, which ExecuteScenario
    /// ensures.
    /// </summary>
    public T GetAdditionalComponent<T>() where T : MonoBehaviour {
        foreach (MonoBehaviour m in additionalScenarioComponents) {
            T s = m.GetComponent<T>();
            if (s != null) {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// Loads Resources path ScenarioMode/&lt;componentName&gt;; a missing prefab is silently
    /// ignored.
    /// </summary>
    public IEnumerator LoadSceneComponentByName(string componentName) {
        ResourceRequest request = Resources.LoadAsync<GameObject>("ScenarioMode/" + componentName);
        while (!request.isDone) {
            yield return null;
        }
        if (request.asset == null) {
            yield break;
        }
        var component = (GameObject)GameObject.Instantiate(request.asset as GameObject);
        // The rename lets UnloadSceneComponentByName find the instance by object name instead of
        // the default clone name.
        component.name = componentName;
        if (additionalScenarioComponents == null) {
            additionalScenarioComponents = new List<MonoBehaviour>();
        }
        // The prefab must carry a component whose type name equals componentName; for "Foo" that
        // is type Foo. Otherwise the instance is destroyed and nothing is recorded.
        var m = component.GetComponent(componentName) as MonoBehaviour;
        if (m != null) additionalScenarioComponents.Add(m); else GameObject.Destroy(component);
    }
    public IEnumerator LoadSceneComponent(LoadSceneComponentCommand command) {
        yield return StartCoroutine(LoadSceneComponentByName(command.componentName));
    }

    /// <summary>
    /// Removes only the first component whose GameObject name matches. The one-frame yield lets
    /// Unity's deferred Destroy complete before the caller continues.
    /// </summary>
    public IEnumerator UnloadSceneComponentByName(string componentName) {
        MonoBehaviour mToDestroy = null;
        foreach (MonoBehaviour m in additionalScenarioComponents) {
            if (string.Equals(m.gameObject.name, componentName)) {
                mToDestroy = m;
                break;
            }
        }
        if (mToDestroy != null) {
            GameObject.Destroy(mToDestroy.gameObject);
            additionalScenarioComponents.Remove(mToDestroy);
        }
        yield return null;
    }
    public IEnumerator UnloadSceneComponent(UnloadSceneComponentCommand command) {
        yield return StartCoroutine(UnloadSceneComponentByName(command.componentName));
    }

    /// <summary>
    /// Polls each frame until Update sees Fire1, then optionally plays the tap sound.
    /// </summary>
    public IEnumerator WaitForTap(bool playTapSe = false)
	{
		waitForTap = true;
		while (waitForTap)
			yield return null;
        if (playTapSe) {
            this.playTapSe();
        }
	}

    public void playTapSe() {
        scenarioMode.playTapSe();
    }

	/// <summary>
	/// Both fades take 2 seconds; the command parameter gives them the one-argument shape the
	/// reflection call passes.
	/// </summary>
	public IEnumerator ExecFadeout(ScenarioCommandBase command){
		yield return StartCoroutine (scenarioMode.ExecFadeOutBlack( 2.0f, null));
	}

	public IEnumerator ExecFadein(ScenarioCommandBase command){
		yield return StartCoroutine (scenarioMode.ExecFadeInBlack (2.0f, null));
	}


	/// <summary>
	/// 会話イベントを見るにあたってに必要なAssetBundle列挙
	/// </summary>
	/// <returns>The scenario character asset bundle list.</returns>
	/// <param name="scenario">Scenario.</param>
	static Dictionary<ScenarioCharacters,string> GetScenarioCharacterAssetBundleList(ScenarioData scenario){
		// One entry per distinct character, at AssetBundles/Android/Scenario/ plus the character's
		// bundle name. Add cannot meet a duplicate key because the list is already de-duplicated.
		Dictionary<ScenarioCharacters,string> assetBundleList = new Dictionary<ScenarioCharacters,string>();
		string downloadPathBase = "AssetBundles/Android/";
		List<ScenarioCharacters> charList = GetScenarioCharacterList( scenario );
		if (charList.Count > 0) {
			foreach (ScenarioCharacters si in charList) {
				string characterAssetBundleName = ScenarioCharacter.getScenarioCharacterAssetBundleName (si);
				string downloadPath = downloadPathBase + "Scenario/" + characterAssetBundleName;
				assetBundleList.Add ( si, downloadPath);
			}
		}
		return assetBundleList;
	}
	/// <summary>
	/// Collects distinct characters in order of first appearance from the three slots of
	/// ShowCharactersCommand, skipping null slots and Emote types, and from the boss of
	/// ShowAreaBossAttackCommand.
	/// </summary>
	static List<ScenarioCharacters> GetScenarioCharacterList(ScenarioData scenario){
		List<ScenarioCharacters> assetBundleList = new List<ScenarioCharacters> ();
		Action<ScenarioCharacter> addCharacter = character => {
			if (character == null) {
				return;
			}
			if (character.characterType == CharacterType.Emote) {
				return;
			}
			if (!assetBundleList.Contains (character.character)) {
				assetBundleList.Add (character.character);
			}
		};
		foreach(ScenarioCommandBase command in scenario.scenarioCommands) {
			ShowCharactersCommand showCharactersCommand = command  as ShowCharactersCommand;
			if( showCharactersCommand != null){
				addCharacter ( showCharactersCommand.characterLeft );
				addCharacter ( showCharactersCommand.characterMiddle );
				addCharacter ( showCharactersCommand.characterRight );
			}
			ShowAreaBossAttackCommand showAreaBossAttackCommand = command  as ShowAreaBossAttackCommand;
			if ( showAreaBossAttackCommand != null && !assetBundleList.Contains ( showAreaBossAttackCommand.bossCharacter )) {
				assetBundleList.Add (showAreaBossAttackCommand.bossCharacter);
			}
		}
		return assetBundleList;
	}

    /// <summary>
    /// 会話イベントを見るにあたってに必要なVoice AssetBundle列挙
    /// </summary>
    /// <returns>The scenario characters asset bundle list.</returns>
    /// <param name="scenario">Scenario.</param>
    static List<string> GetVoiceAssetBundleList(ScenarioData scenario) {
        // Concatenates the per-command lists and keeps duplicates, so a voice used twice appears
        // twice.
        List<string> assetBundleList = new List<string>();
        foreach(ScenarioCommandBase command in scenario.scenarioCommands) {
            assetBundleList = Enumerable.ToList( Enumerable.Concat( assetBundleList, GetVoiceAssetBundleList(command) ));
        }
        return assetBundleList;
    }

	/// <summary>
	/// Each non-empty voice name becomes Sounds/Voice/&lt;name&gt;.unity3d. Guidance serif lists
	/// may be null, while the character serif and story text lists are iterated without a null
	/// check.
	/// </summary>
	static List<string> GetVoiceAssetBundleList(ScenarioCommandBase command){
		List<string> assetBundleList = new List<string>();
		Action<string> getVoiceAb = voiceName => {
			if ( !string.IsNullOrEmpty(voiceName) ) {
				string p = "Sounds/Voice/" + voiceName;
				if (!string.IsNullOrEmpty (p)) {
					p += ".unity3d";
					assetBundleList.Add(p);
				}
			}
		};
		var showCharacterCommand = command as ShowCharactersCommand;
		if (showCharacterCommand != null) {
			foreach (ShowCharactersCommand.CharacterSerif cs in showCharacterCommand.serifList) {
				getVoiceAb (cs.voiceName);
				if (cs.voiceList != null) {
					foreach (string voiceName in cs.voiceList) {
						getVoiceAb (voiceName);
					}
				}
			}
		}
		var showGuidanceCommand = command as ShowGuidanceCommand;
		if (showGuidanceCommand != null && showGuidanceCommand.serifList != null) {
			foreach (ShowGuidanceCommand.CharacterSerif cs in showGuidanceCommand.serifList) {
				getVoiceAb (cs.voiceName);
			}
		}
		var showAreaStoryCommand = command as ShowAreaStoryCommand;
		if (showAreaStoryCommand != null) {
			foreach (ShowAreaStoryCommand.StoryText st in showAreaStoryCommand.storyTextList) {
				getVoiceAb (st.voiceName);
				if (st.voiceList != null) {
					foreach (string voiceName in st.voiceList) {
						getVoiceAb (voiceName);
					}
				}
			}
		}
		var showAreaBossAttackCommand = command as ShowAreaBossAttackCommand;
		if (showAreaBossAttackCommand != null) {
			getVoiceAb( showAreaBossAttackCommand.bossSerif.voiceName);
		}
		return assetBundleList;
	} // GetVoiceAssetBundleList

	public DecopriSoundManager getVoiceManager(){
		return voiceManager;
	}



} // ScenarioModeScene
