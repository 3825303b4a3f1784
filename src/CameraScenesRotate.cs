/*
 * A trigger that, once the local player's actor comes within needDis of it, blends the
 * CameraController yaw toward ang each frame and destroys itself when within 1 degree. With
 * closeJoy set, the joystick is frozen from the moment it triggers until this object is destroyed.
 */
using UnityEngine;

public class CameraScenesRotate : MonoBehaviour {

	
	public float ang = 0;
	public float needDis = 4;
	public float speed = 2;
	public bool closeJoy = false;
    private Actor myActor;
	private bool used = false;
    private CameraController _mController;


	void	Start()
	{
		_mController = GameClient.Instance.GetComponent<CameraController>();
	}
	void	OnDestroy()
	{
		if (closeJoy)
		{
			UIJoystick.gStopJoystick = false;
		}
	}
    void	Update ()
    {
		if (used)
		{
            if (_mController != null)
            {
                float ca = _mController.GetWorldAngle();
                // The current yaw is wrapped by % 360 before lerping; with deltaTime 0.016 and
                // speed 2, about 3.2% of the remaining gap is closed per frame.
                float _ret = Mathf.Lerp(ca % 360, ang, RealTime.deltaTime * speed);
                _mController.SetWorldAngle(_ret);
                if (Mathf.Abs(_ret - ang) < 1f)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
            return;
		}
        if (myActor == null)
        {
            // This assumes Player.me and its Npc exist; the check is retried every frame until an
            // actor is found.
            Npc n = Player.me.GetNpc();
            myActor = n.GetActor();
        }
        if (myActor != null)
        {
            float _dis = Vector3.Distance(myActor.transform.position, transform.position);
            if (_dis <= needDis)
            {
                used = true;
                if (closeJoy)
                {
                    UIJoystick.gStopJoystick = true;
                } 
            }
        }
    }
}
