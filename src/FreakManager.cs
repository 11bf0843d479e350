/*
 * Each frame, reads ControlFreak2 input axes and writes them as integer states onto an excavator,
 * a crane and a mobile tower crane.
 */
using UnityEngine;

public class FreakManager : MonoBehaviour
{
    /// <summary>
    /// All three references must be assigned, since Update dereferences each one every frame
    /// without checks.
    /// </summary>
    public ExcavatorControl excavator;
    public CranController Crane;
    public MobileTowerCrane mobilerTowerCrane;    
    
    void Update()
    {
        // The cast truncates toward zero, so an axis of 0.8 gives 0 and -0.99 gives 0; only a full
        // deflection of 1 or -1 sets a nonzero state.
        excavator.StateBody = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorHor");
        excavator.StateLBow = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorVer");
        excavator.StateArm = (int)ControlFreak2.CF2Input.GetAxis("ArmHandVer");
        excavator.StateHand = (int)ControlFreak2.CF2Input.GetAxis("ArmHandHor");



        Crane.StateRotatPart = (int)ControlFreak2.CF2Input.GetAxis("SCranRotateHor");
        Crane.StateScroll = (int)ControlFreak2.CF2Input.GetAxis("SCranRotateVer");


        mobilerTowerCrane.StateBody = (int)ControlFreak2.CF2Input.GetAxis("MobilerCranRH");
        mobilerTowerCrane.StateLBow = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneRV");
        mobilerTowerCrane.StateExtexShrink = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneLH");
        mobilerTowerCrane.DownUpStat = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneLV");
    }
}
