using game.common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TickerViewer : MonoBehaviour {

	/// <summary>
	/// 速度デフォルト値.
	/// </summary>
	private const float DefaultMoveSpeed = 0.02f;

	/// <summary>
	/// ティッカーテキスト.
	/// </summary>
	[SerializeField] private Text tickerText;

	/// <summary>
	/// マスクRect.
	/// </summary>
	[SerializeField] private RectTransform maskRect;

	/// <summary>
	/// 移動速度.
	/// </summary>
	private float moveSpeed;

	/// <summary>
	/// 更新するティッカーインデックス.
	/// </summary>
	private int updateTickerIndex;

	/// <summary>
	/// ティッカー文章配列.
	/// </summary>
	private List<string> tickerData = new List<string>();

	void Start () {
		
	}
	
	void Update () {
		updateTicker();
	}

	/// <summary>
	/// ティッカーの初期化.
	/// </summary>
	/// <param name="tickerData">Ticker data.</param>
	/// <param name="moveSpeed">Move speed.</param>
	public void setupTicker( List<mypageApi.tickerData> tickerData, float moveSpeed = DefaultMoveSpeed ){
		// A null list throws in the foreach. The string overload accepts null and shows nothing.
		var list = new List<string>();
		foreach( var data in tickerData ){
			list.Add( data.text );
		}
		
		setupTicker( list, moveSpeed );
	}

	/// <summary>
	/// ティッカーの初期化.
	/// </summary>
	/// <param name="tickerData">Ticker data.</param>
	/// <param name="moveSpeed">Move speed.</param>
	public void setupTicker( List<avatarApi.tickerData> tickerData, float moveSpeed = DefaultMoveSpeed ){
		var list = new List<string>();
		foreach( var data in tickerData ){
			list.Add( data.text );
		}
		
		setupTicker( list, moveSpeed );
	}

	/// <summary>
	/// ティッカーの初期化.
	/// </summary>
	/// <param name="tickerData">Ticker data.</param>
	/// <param name="moveSpeed">Move speed.</param>
	public void setupTicker( List<string> tickerData, float moveSpeed = DefaultMoveSpeed ){
		// Restarting always begins from the first message.
		this.tickerData = tickerData;
		this.moveSpeed = moveSpeed;

		updateTickerIndex = 0;
		setupTicker();
	}

	/// <summary>
	/// ティッカーのセットアップ.
	/// </summary>
	private void setupTicker(){
		if( tickerData != null ){
			if( tickerData.Count > 0 ){
				tickerText.text = tickerData[ updateTickerIndex ];

				// Each message starts at the mask's width on x, so it enters from the right.
				var x = maskRect.rect.width;
				tickerText.transform.localPosition = new Vector3( x, 0, 0 );
			}
			else{
				// With an empty list the text is cleared and updateTicker does nothing.
				tickerText.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// ティッカーの状態更新.
	/// </summary>
	private void updateTicker(){
		if( tickerData != null && tickerData.Count > 0 ){
			var w = tickerText.preferredWidth;

			// A message is replaced once its x passes minus its preferred width. For example,
			// width 300 switches below -300.
			if( tickerText.transform.localPosition.x < -w ){
				updateTickerIndex ++;

				// After the last message, the ticker wraps to the first one.
				if( tickerData.Count <= updateTickerIndex ){
					updateTickerIndex = 0;
				}

				setupTicker();
			}
			else{
				// The move is per frame and not scaled by Time.deltaTime, so scroll speed follows
				// the frame rate.
				tickerText.transform.Translate( new Vector3( -moveSpeed, 0, 0 ) );
			}
		}
	}
}
