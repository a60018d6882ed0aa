/*
 * Drives a Live2D character. Start initialises Live2D, loads the model, textures, physics and
 * motion 0 as a looping idle, and takes the AudioSource. Update turns a click on a collider named
 * "secret" or "body" into a one-shot motion with a voice, and tracks the drag target; when the
 * motion queue finishes, idle resumes. OnRenderObject sets breathing, blinking, drag angles, blush
 * and mouth opening from the voice volume, applies physics, then updates and draws the model.
 * Outside play mode it only updates and draws.
 */
using System;
using UnityEngine;
using live2d;
using live2d.framework;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
public class SimpleModel : MonoBehaviour {
	// VRAに配置されるテクスチャ指定
	public Texture2D[] textureFiles;
	// 入力ファイル
	public TextAsset mocFile;
	public TextAsset physicsFile;
	/// <summary>
	/// Update uses index 0 as the idle loop, 1 for a body tap and 2 for a secret tap, so at least
	/// three motions are needed.
	/// </summary>
	public TextAsset[] motionFile;
	public float scaleVolume = 20.0f;
	//Audio
	public AudioClip[] voice;


	private float lastVolume;

	private Live2DModelUnity live2DModel;
	private EyeBlinkMotion eyeBlink = new EyeBlinkMotion();
	private L2DPhysics physics;
	private L2DTargetPoint dragMgr = new L2DTargetPoint();
	private Live2DMotion motion = new Live2DMotion();
	private MotionQueueManager motionManeger = new MotionQueueManager();

	private Matrix4x4 live2DCanvasPos;

	/// <summary>
	/// The state starts as idle, the enum default. A tap starts a motion only while idle, so a
	/// running one-shot motion cannot be replaced by another tap.
	/// </summary>
	private HibikiState state;

	private AudioSource audio = new AudioSource();

	void Start() {
		live2d.Live2D.init();

		load();

		//音声準備
		audio=GetComponent<AudioSource>();
	}

	void load() {
		live2DModel = Live2DModelUnity.loadModel(mocFile.bytes);

		// テクスチャを設定
		for (int i = 0; i < textureFiles.Length; i++) {
			live2DModel.setTexture (i, textureFiles [i]);
		}
			

		float width = live2DModel.getCanvasWidth();
		// The bottom is width and the top is 0, so canvas y grows downward, and the height is
		// taken equal to the width.
		live2DCanvasPos = Matrix4x4.Ortho(0, width, width, 0, -50.0f, 50.0f);

		// 物理演算設定の読み込み
		
		if(physicsFile!=null)
			physics = L2DPhysics.load(physicsFile.bytes);

		// モーションの読み込み

		if (motionFile!=null) {
			motion = Live2DMotion.loadMotion (motionFile [0].bytes);
		}

		motion.setLoop(true);
		motionManeger.startMotion(motion,false);

	}

	enum HibikiState{
		idle,
		kasige,
		secret
	}

	void Update() {
		// The cursor is converted to world space both for the collider hit test and for the drag
		// target.
		Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0)) {
			// 当たり判定取得
			Collider2D col=Physics2D.OverlapPoint(pos);

			if(col){
				string name=col.transform.gameObject.name;

				if(name=="secret" && state==HibikiState.idle){
					motion=Live2DMotion.loadMotion(motionFile[2].bytes);
					motion.setLoop(false);
					motionManeger.startMotion(motion,false);
					audio.clip=voice[3];
					audio.Play();
					state=HibikiState.secret;
				}
				else if(name=="body" && state==HibikiState.idle){
					motion=Live2DMotion.loadMotion(motionFile[1].bytes);
					motion.setLoop(false);
					motionManeger.startMotion(motion,false);
					//音を進める
					audio.clip=voice[Random.Range(0,3)];
					audio.Play();

					state=HibikiState.kasige;
				}
			}

			dragMgr.Set(pos.x, pos.y);
		} else if (Input.GetMouseButtonUp(0)) {
			// ドラッグ終了
			dragMgr.Set(0, 0);
		}

		// When the queue reports finished, as after a one-shot tap motion, idle motion 0 is
		// reloaded as a loop and the state returns to idle, which allows taps again.
		if(motionManeger.isFinished()){
			motion=Live2DMotion.loadMotion(motionFile[0].bytes);
			motion.setLoop(true);
			motionManeger.startMotion(motion,false);
			state=HibikiState.idle;
		}
	}

	float GetCurrentVolume(AudioSource audio)
	{
		// Averages the absolute value of 256 output samples from channel 0. If every sample is
		// ±0.1, the result is 0.1.
		float[] audioSpectrum = new float[256];
		float sum = 0.0f;
		audio.GetOutputData(audioSpectrum, 0);
		foreach (float level in audioSpectrum)
		{
			sum += Mathf.Abs((float)level);
		}
		return (sum / 256.0f);
	}

	void OnRenderObject() {
		if (live2DModel == null) return;
		live2DModel.setMatrix(transform.localToWorldMatrix * live2DCanvasPos);
		if (!Application.isPlaying) {
			live2DModel.update();        // <- 通常は呼び出しません(エディタ上でプレビューする時に呼ばれる)
			live2DModel.draw();          // <- 通常は呼び出しません(エディタ上でプレビューする時に呼ばれる)
			return;
		}
		// ドラッグ処理更新
		dragMgr.update();
		// モーション更新
		motionManeger.updateParam(live2DModel);
		// 呼吸させる
		double timeMSec = UtSystem.getUserTimeMSec();
		// t is seconds times 2π, so sin(t/3) repeats every 3 seconds, and the breath parameter
		// swings between 0 and 1.
		double t = (timeMSec / 1000.0) * 2 * Math.PI;
		live2DModel.setParamFloat("PARAM_BREATH", (float)(0.5 + 0.5 * Math.Sin(t / 3)));
		// まばたきさせる
		eyeBlink.setParam(live2DModel);
		// マウス操作
		live2DModel.addToParamFloat("PARAM_ANGLE_X", dragMgr.getX() * 30, 1);
		live2DModel.addToParamFloat("PARAM_ANGLE_Y", dragMgr.getY() * 30, 1);
		live2DModel.addToParamFloat("PARAM_BODY_ANGLE_X", dragMgr.getX() * 10, 1);
		live2DModel.addToParamFloat("PARAM_EYE_BALL_X", dragMgr.getX(), 1);
		live2DModel.addToParamFloat("PARAM_EYE_BALL_Y", dragMgr.getY(), 1);
		// 照れ
		// 秘密の時のみ
		if(state==HibikiState.secret)
			live2DModel.setParamFloat("PARAM_TERE", 1);
		else
			live2DModel.setParamFloat("PARAM_TERE", 0);
		
		// 口
		float mouth = 0;
		float currentData=GetCurrentVolume(audio);
		// Changes under 0.2 are smoothed heavily, keeping 90% of the old value. A fall of more
		// than 0.2 keeps 70% of the old value. A rise, or a fall of exactly 0.2, takes 80% of the
		// new value. For example, last 0.1 and current 0.5 give 0.02 + 0.4 = 0.42.
		if (Mathf.Abs(lastVolume - currentData) < 0.2f)
		{
			mouth = (lastVolume * 0.9f) + (currentData * 0.1f);
		}
		else if (lastVolume - currentData > 0.2f)
		{
			mouth = (lastVolume * 0.7f) + (currentData * 0.3f);
		}
		else
		{
			mouth = (lastVolume * 0.2f) + (currentData * 0.8f);
		}

		lastVolume = mouth;

		// With the default scaleVolume of 20, a smoothed volume of 0.05 opens the mouth to 1.0.
		live2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y", mouth*scaleVolume);

		// 物理演算設定
		if (physics != null) {
			// This step is skipped when no physics file was given.
			physics.updateParam(live2DModel);
		}

		// 描画更新
		live2DModel.update();
		 // Modelの更新
		live2DModel.draw();          // Modelの描画
		}

}
