using UnityEngine;

/// <summary>
/// Sizes this element from its parent each frame. Filled axes take the parent size minus Margin on
/// both sides, and the other axis follows AspectRatio, which is height / width.
/// </summary>
public class SmartFit : MonoBehaviour
{
    public bool FillWidth;
    public bool FillHeight;
    public float Margin;

    // 0: - Адаптивный
    public float AspectRatio = 1f;

	void Start ()
	{
       
    }
	
	// Update is called once per frame
	void Update ()
	{
	    var parentRect = (RectTransform)transform.parent.transform;

	    var parentHeight = parentRect.rect.height;
	    var parentWidth = parentRect.rect.width;

	    var rect = (RectTransform)transform;

	    // An axis that is not filled keeps its current sizeDelta. The aspect rules below then
	    // rework the other axis from it.
	    var width = FillWidth ? parentWidth - Margin*2 : rect.sizeDelta.x;
	    var height = FillHeight ? parentHeight - Margin*2 : rect.sizeDelta.y;
        

	    if (FillHeight && FillWidth)
	    {
	        rect.sizeDelta = new Vector2(width, height);
	    }
	    else if (FillHeight && !FillWidth)// Фиксируем высоту и меняем шрину относительно фактора
	    {
	        // With FillHeight, width = height / AspectRatio; at 0 the width stays as it is.
	        rect.sizeDelta = new Vector2(AspectRatio == 0 ? width : height/AspectRatio, height);
	    }
	    else if (!FillHeight && FillWidth)
	    {
	        rect.sizeDelta = new Vector2(width, AspectRatio == 0 ? height : width*AspectRatio);
	    }
	    else //Оба не заполняем
	    {

            // With neither axis filled and AspectRatio 1 or more, height is kept and width is
            // derived. Below 1, width is kept. At 0, the size stays as it is.
            if (AspectRatio >= 1)//Высота меняется так что ширина залаза за границу
	        {
	            rect.sizeDelta = new Vector2(height/AspectRatio, height);
	        } //AspectRatio >= 1 (каждый последующий заходит за правую границу)
	        else if (AspectRatio < 1 && AspectRatio != 0)//Ширина меняется так что высота залаза за границу
	        {
	            rect.sizeDelta = new Vector2(width, width*AspectRatio);
	        } //AspectRatio < 1 (каждый последующий заходит за нижнюю границу)
	        else if (AspectRatio == 0)
	        {
	            rect.sizeDelta = new Vector2(width, height);
	        }
	    }
    }
}
