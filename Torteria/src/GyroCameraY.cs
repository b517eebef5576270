/*
 * Turns the object about its vertical axis to follow the phone's gyroscope each frame, keeping its
 * starting tilt and roll.
 */
using UnityEngine;

public class GyroCameraY : MonoBehaviour
{
    private float initialXAngle;
    private float initialZAngle;

    private float appliedGyroXAngle;
    private float appliedGyroZAngle;
    private float calibrationXAngle;
    private float calibrationZAngle;

    private void Start()
    {
        // Enabled here because ApplyGyroRotation reads Input.gyro.attitude every Update.
        Input.gyro.enabled = true;

        // FPSを合わせる
        Application.targetFrameRate = 60;

        // 初期角度を取得
        initialXAngle = transform.eulerAngles.x;
        initialZAngle = transform.eulerAngles.z;

        CalibrateYAngle();
    }

    void Update()
    {
        ApplyGyroRotation();
    }

    public void CalibrateYAngle()
    {
        // Called from Start before any gyro frame is applied, so the applied angles are still 0
        // there and these offsets start as the negated initial angles.
        calibrationXAngle = appliedGyroXAngle - initialXAngle;
        calibrationZAngle = appliedGyroZAngle - initialZAngle;
    }

    //カメラ反映
    private void ApplyGyroRotation()
    {
        // The X and Z angles from before the gyro pose, put back at the end so only the gyro's Y
        // survives.
        Vector3 euler = this.transform.eulerAngles;

        transform.rotation = Input.gyro.attitude;
        transform.Rotate(0f, 0f, 180f, Space.Self); // Swap "handedness" of quaternion from gyro.
        transform.Rotate(90f, 180f, 0f, Space.World); // Rotate to make sense as a camera pointing out the back of your device.

        // X and Z of the full gyro pose, read before they are discarded, for CalibrateYAngle.
        appliedGyroXAngle = transform.eulerAngles.x;
        appliedGyroZAngle = transform.eulerAngles.z;

        // 縦軸の回転だけ使用
        transform.eulerAngles = new Vector3(
            euler.x,
            transform.eulerAngles.y,
            euler.z
        );
    }
    
    // calibration分だけ回転させる
    private void ApplyCalibration()
    {
         transform.Rotate(-calibrationXAngle, 0f,-calibrationZAngle , Space.World);
    }
}
