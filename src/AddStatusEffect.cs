/*
 * Shows a bonus-status card effect. Init sets the label text and plays a colour-specific animator
 * state. When the attached EffectAnimation reports its end, the result goes to
 * AddStatusList.AddNormal. InitMadonna wraps a rush flag into a MadonnaRush result and takes the
 * same Init path, but plays no colour state. Spawn instantiates the prefab and lets the caller run
 * Init before the object is parented.
 */
using UnityEngine;

public class AddStatusEffect : MonoBehaviour
{
		[SerializeField]
		private UnityEngine.UI.Text statusText;
	
		[SerializeField]
		private Animator animator;

		// 基底クラスだとAnimation Eventでコールバック登録できないので子クラスで作るべし
		[SerializeField]
		public EffectAnimation effectAnimation;

		public void Init (AddStatusList addStatusList, workApi.ContinuousResult drop, int color)
		{
		// workApi.FormatBonusResultText関数は計算結果を足しちゃうので、表示専用でのUI更新は注意
				string txt = workApi.FormatBonusResultText (drop);
				statusText.text = txt;
		
				// The int is cast to the colour enum; enemy_color_5, and values that have no case,
				// leave the animator state unchanged.
				switch ((EnemyTruck.EnemyColorType)color) {
				case EnemyTruck.EnemyColorType.enemy_color_1:
						animator.Play (hash_AddStatusEffect_CardBlue);
						break;

				case EnemyTruck.EnemyColorType.enemy_color_2:
						animator.Play (hash_AddStatusEffect_CardYellow);
						break;

				case EnemyTruck.EnemyColorType.enemy_color_3:
						animator.Play (hash_AddStatusEffect_CardRed);
						break;

				case EnemyTruck.EnemyColorType.enemy_color_4:
						animator.Play (hash_AddStatusEffect_CardGreen);
						break;

				case EnemyTruck.EnemyColorType.enemy_color_1001:
						animator.Play (hash_AddStatusEffect_CardGreen);
						break;
		
				case EnemyTruck.EnemyColorType.enemy_color_5:
						//マドンナの場合
						break;
				}

				// The lambda captures addStatusList and drop, so the status is added only when the
				// animation finishes, not when Init runs.
				effectAnimation.onAnimationEndEvent += () => {
						onEffectEnd (addStatusList, drop);
				};
		}
	
		public void InitMadonna (AddStatusList addStatusList, int drop, long rushFlag)
		{
				AddStatusList list = addStatusList;
				// times is 0 and endTime carries the rush flag, the same shape that
				// AddStatusList.AddRush builds.
				workApi.ContinuousResult dropValue = new workApi.ContinuousResult ();
				dropValue.id = workApi.ContinuousType.MadonnaRush;
				dropValue.times = 0.0f;
				dropValue.endTime = rushFlag;
				Init (list, dropValue, (int)EnemyTruck.EnemyColorType.enemy_color_5);

		// statusTextの更新は Init() で実施している
		}

		void onEffectEnd (AddStatusList addStatusList, workApi.ContinuousResult drop)
		{
				effectAnimation.clearAnimationEndEvent ();
				addStatusList.AddNormal (drop);
		}

		void onMadonnaEffectEnd (AddStatusList addStatusList, long rushFlag)
		{
				effectAnimation.setAnimationEndEvent (null, "EndState");
				addStatusList.AddRush (rushFlag);
		}
	
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}
	
		public static AddStatusEffect Spawn (GameObject prefab, Transform parent, InitComponentDelegate initComponent)
		{
				GameObject obj = Instantiate (prefab) as GameObject;

				AddStatusEffect component = obj.GetComponent<AddStatusEffect> ();
		
				// initComponent runs before SetParent, so the component is initialized while the
				// object still sits at the scene root.
				if (initComponent != null)
						initComponent (component);

				// worldPositionStays false keeps the prefab's local position, rotation and scale
				// under the new parent.
				obj.transform.SetParent (parent, false);
		
				return component;
		}

		public delegate void InitComponentDelegate (AddStatusEffect c);

		/// <summary>
		/// Each hash is computed once per class, so Animator.Play does not hash the state name on
		/// every call.
		/// </summary>
		static int hash_AddStatusEffect_CardBlue = Animator.StringToHash ("AddStatusEffect_CardBlue");
		static int hash_AddStatusEffect_CardYellow = Animator.StringToHash ("AddStatusEffect_CardYellow");
		static int hash_AddStatusEffect_CardRed = Animator.StringToHash ("AddStatusEffect_CardRed");
		static int hash_AddStatusEffect_CardGreen = Animator.StringToHash ("AddStatusEffect_CardGreen");
		static int hash_AddStatusEffect_Madonna = Animator.StringToHash ("AddStatusEffect_Madonna");
}
