using UnityEngine;

public class FullScreenHandler : MonoBehaviour
{
    public static Matrix4x4 GuiMatrix
    {
        get
        {
            // The layout is 1024x768. On wider screens it scales by height and centres
            // horizontally; for example, 1920x1080 gives scale 1.40625 and an x offset of 240. On
            // narrower screens it scales by width and centres vertically.
            if ((float)Screen.width / (float)Screen.height >= 1.33333337f)
            {
                float num = Screen.height / 768f;
                Vector3 s = new Vector3(num, num, 1f);
                Vector3 pos = new Vector3(((float)Screen.width - num * 1024f) * 0.5f, 0f, 0f);
                return Matrix4x4.TRS(pos, Quaternion.identity, s);
            }
            float num2 = Screen.width / 1024f;
            Vector3 s2 = new Vector3(num2, num2, 1f);
            Vector3 pos2 = new Vector3(0f, ((float)Screen.height - num2 * 768f) * 0.5f, 0f);
            return Matrix4x4.TRS(pos2, Quaternion.identity, s2);
        }
    }
}
