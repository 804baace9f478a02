/*
 * Builds a GUI matrix that fits a 1024x768 layout to any screen with one uniform scale, centring
 * it between bars on the longer side.
 */
using UnityEngine;

public class FullScreenHandler : MonoBehaviour
{
    public static Matrix4x4 GuiMatrix
    {
        get
        {
            // Screens at least 4:3 scale by height and centre horizontally. For example, at
            // 1920x1080 the scale is 1.40625, the layout is 1440 wide, and the x offset is 240.
            if ((float)Screen.width / Screen.height >= 1.33333337f)
            {
                float heightScale = Screen.height / 768f;
                Vector3 s = new Vector3(heightScale, heightScale, 1f);
                Vector3 pos = new Vector3((Screen.width - heightScale * 1024f) * 0.5f, 0f, 0f);
                return Matrix4x4.TRS(pos, Quaternion.identity, s);
            }
            // Narrower screens scale by width and centre vertically. For example, at 768x1024 the
            // scale is 0.75, the layout is 576 tall, and the y offset is 224.
            float widthScale = Screen.width / 1024f;
            Vector3 s2 = new Vector3(widthScale, widthScale, 1f);
            Vector3 pos2 = new Vector3(0f, (Screen.height - widthScale * 768f) * 0.5f, 0f);
            return Matrix4x4.TRS(pos2, Quaternion.identity, s2);
        }
    }
}
