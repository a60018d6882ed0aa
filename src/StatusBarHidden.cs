/*
 * When the asset is enabled, sets ApplicationChrome.statusBarState from its two fields.
 * HideStatusBar gives Hidden; otherwise Default and Opaque give Visible, and Translucent gives
 * TranslucentOverContent.
 */
using UnityEngine;

public class StatusBarHidden:ScriptableObject {
    
    [SerializeField]
    private bool HideStatusBar;
    [SerializeField]
    private Style style;
    
    enum Style { Default, Translucent, Opaque };
    
    /// <summary>
    /// OnEnable runs when the ScriptableObject is loaded or created, so the state is applied at
    /// that point.
    /// </summary>
    void OnEnable(){
        if(!this.HideStatusBar){
            switch(style){
                case Style.Default:
                case Style.Opaque:
                    ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
                    break;
                    
                case Style.Translucent:
                    ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
                    break;
            }
        }else{
            ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        }
    }
}
