using UnityEngine;

public class Scroll_Mapping : MonoBehaviour
{
    public float ScrollSpeed = 0.5f;    // 이동 스피드를 멤버 변수로 선언

    float Target_Offset;    // 이후 접근 쉽게 하기 위해 오프셋 미리 가져옴
    void Update()
    {
        // The offset grows by ScrollSpeed per second, so 0.5 scrolls half the texture each second.
        Target_Offset += Time.deltaTime * ScrollSpeed;  // 프레임 차이 극복

        // 오프셋 조정
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, Target_Offset);
    }
}
