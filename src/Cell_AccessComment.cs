using UnityEngine;

// 컨텐츠 진입전 이미지가 바껴야 할때 사용하기 위해 클래스 나눔

public class Cell_AccessComment : Common_Init
{
	public UILabel label;
}
