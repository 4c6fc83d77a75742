/*
 * Moves the touch buttons and the grenade label to suit the handedness stored in GameSetting,
 * setting each one's X expression and rebuilding it. Left-handed values are plain offsets, and
 * right-handed values are the same numbers written as w minus the offset. The switch button always
 * goes to the side opposite the others.
 */
using UnityEngine;

public class LeftRightUIController : MonoBehaviour {

    public UICalcExpression aimBtn, fireBtn, generadeBtn,itemAnchor,generadeLabel,reloadBtn,switchBtn;
	// Use this for initialization
	void Start () {
        OnUpdateDate();
	}
	
	// Update is called once per frame
	void Update () {
	}



    /// <summary>
    /// Call this again after the handedness setting changes, because Start applies it only once.
    /// </summary>
    public void OnUpdateDate()
    {

        if (GameSetting.GetInstance().playerConfiguration.isLeftHandAim == true)
        {

            // buildStack must follow each new expression, or the button keeps its old position.
            aimBtn.positionXExpression = "197";
            aimBtn.buildStack();

            fireBtn.positionXExpression = "66";
            fireBtn.buildStack();
       
            generadeBtn.positionXExpression = "157";
            generadeBtn.buildStack();

            generadeLabel.positionXExpression = "157";
            generadeLabel.buildStack();
            
            reloadBtn.positionXExpression = "74";
            reloadBtn.buildStack();

            // The switch button takes the mirrored form here, w-46, while the rest use plain
            // numbers.
            switchBtn.positionXExpression = "w-46";
            switchBtn.buildStack();

        }
        else {

            aimBtn.positionXExpression = "w-197";
            aimBtn.buildStack();

            fireBtn.positionXExpression = "w-66";
            fireBtn.buildStack();

            generadeBtn.positionXExpression = "w-157";
            generadeBtn.buildStack();

            generadeLabel.positionXExpression = "w-157";
            generadeLabel.buildStack();

            reloadBtn.positionXExpression = "w-74";
            reloadBtn.buildStack();

            switchBtn.positionXExpression = "46";
            switchBtn.buildStack();
        }

    }
}
