/*
 * Lays out immediate-mode GUI controls on a grid measured in a fixed 960x540 reference space. The
 * constructor turns fractional sizes into reference units and sets the global GUI.matrix so those
 * units scale to the real screen. Every drawing method then asks GetLocation for a cell rectangle
 * from a row, a column and spans. The public rows and columns are read on each call, so callers
 * can change them between controls to switch grids within one pass. Buttons play a click sound
 * through the scene's GameSpecific, which is found on first use.
 */
using UnityEngine;
using System;

public class DefaultGUISkin
{
    /// <summary>
    /// Looked up lazily and cached. The click sound in Button needs a GameSpecific in the scene.
    /// </summary>
    private GameSpecific _gameSpecific;
    private GameSpecific gameSpecific
    {
        get
        {
            if(_gameSpecific == null)
            {
                _gameSpecific = GameObject.FindObjectOfType<GameSpecific>();
            }

            return _gameSpecific;
        }
    }

    static public bool _customSkinB = true;
    static public GUISkin _customSkin;
    /// <summary>
    /// Loads the skin from Resources on every read while _customSkinB is true; when it is false the
    /// getter returns whatever _customSkin holds.
    /// </summary>
    static public GUISkin customSkin
    {
        get
        {
            if (_customSkinB)
            {
                Debug.Log("GUI Skin Loaded");

                _customSkin = (GUISkin)Resources.Load("GUISkin/New GUISkin");
            }

            return _customSkin;
        }
    }

    /// <summary>
    /// Grid size and the panel's area, all in 960x540 reference units once the constructor has run.
    /// </summary>
    public int rows;
    public int columns;
    public int width;
    public int leftPadding;
    public int height;
    public int topPadding;

    private GUIStyle centerStyle;
    private GUIStyle topStyle;

    /// <summary>
    /// width, leftPadding, height and topPadding are fractions of the reference size; for example,
    /// width 0.6 gives 576 units and leftPadding 0.2 gives 192.
    /// </summary>
    public DefaultGUISkin(int rows, int columns, float width, float leftPadding, float height, float topPadding)
    {
        float backgroundWidth = 960f;
        float backgroundHeight = 540f;

        this.rows = rows;
        this.columns = columns;
        this.width = (int)(backgroundWidth * width);
        this.leftPadding = (int)(leftPadding * backgroundWidth);
        this.height = (int)(backgroundHeight * height);
        this.topPadding = (int)(topPadding * backgroundHeight);

        Vector3 translate = new Vector3(0f, 0f, 0f);
        Quaternion rotation = Quaternion.Euler(0f, 0f, 0f);
        // GUI.matrix is global, so this scaling stays in effect for every later GUI call in the
        // pass, including calls not made through this object.
        Vector3 scale = new Vector3(Screen.width / backgroundWidth, Screen.height / (backgroundHeight), 1f);
        Matrix4x4 trs = Matrix4x4.TRS(translate, rotation, scale);
        GUI.matrix = trs;

        // Labels and text fields use a button-looking style with centred text, whose on-state
        // background is taken from the box style.
        centerStyle = new GUIStyle("Button");
        centerStyle.onNormal.background = GUI.skin.box.onNormal.background;
        centerStyle.alignment = TextAnchor.MiddleCenter;

        topStyle = new GUIStyle(GUI.skin.textField);
        topStyle.alignment = TextAnchor.UpperCenter;
    }

    /// <summary>
    /// A span of -1 means all rows or all columns. Cells have 10-unit gaps between them and at the
    /// edges: with width 576 and 2 columns, each cell is (576 - 30) / 2 = 273 wide, and column 1
    /// starts at 283 + 10 + leftPadding. Integer division drops the remainder, so the grid can end
    /// a few units short of the panel's right or bottom edge.
    /// </summary>
    private Rect GetLocation(int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        if(rowSpan == -1)
        {
            rowSpan = rows;
        }

        if (columnSpan == -1)
        {
            columnSpan = columns;
        }

        int buttonWidth = (width - ((columns + 1) * 10)) / columns;
        int buttonHeight = (height - ((rows + 1) * 10)) / rows;

        // A span also covers the gaps it crosses, so two columns of 273 give 273 * 2 + 10 = 556.
        int rectWidth = (buttonWidth * columnSpan) + (10 * (columnSpan - 1));
        int rectHeight = (buttonHeight * rowSpan) + (10 * (rowSpan - 1));

        int offsetX = ((buttonWidth + 10) * column) + 10 + leftPadding;
        int offsetY = ((buttonHeight + 10) * row) + 10 + topPadding;

        return new Rect(offsetX, offsetY, rectWidth, rectHeight);
    }
    
    public void Label(string text, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        GUI.Label(GetLocation(row, column, rowSpan, columnSpan), text, centerStyle);
    }

    public bool Button(string text, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        bool buttonClicked = GUI.Button(GetLocation(row, column, rowSpan, columnSpan), text);

        if (buttonClicked)
        {
            // The sound plays only on the pass where GUI.Button reports a click.
            gameSpecific.PlayRandomSoundAlways("Audio/Menu/Click", 1, 1, Vector3.zero);
        }

        return buttonClicked;
    }

    public float HorizontalScrollbar(float value, float size, float leftValue, float rightValue, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        Rect position = GetLocation(row, column, rowSpan, columnSpan);

        // The thumb style belongs to the shared skin. It is swapped for one as tall as this cell
        // and restored afterwards, so other scrollbars keep their height.
        GUIStyle oldStyle = GUI.skin.horizontalScrollbarThumb;

        GUIStyle newStyle = new GUIStyle(GUI.skin.horizontalScrollbarThumb);
        newStyle.fixedHeight = position.height;

        GUI.skin.horizontalScrollbarThumb = newStyle;
        
        value = GUI.HorizontalScrollbar(position, value, size, leftValue, rightValue);

        GUI.skin.horizontalScrollbarThumb = oldStyle;

        return value;
    }

    public float HorizontalScrollbarWithText(string text, float value, float size, float leftValue, float rightValue, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        Rect position = GetLocation(row, column, rowSpan, columnSpan);

        // The label text uses the full cell. The bar is half the cell's height and starts where
        // the first 80% of the cell (height / 1.25) ends.
        Rect labelPosition = position;
        labelPosition.height /= (1.25f);
        
        Rect scrollBarPosition = position;
        scrollBarPosition.height /= 2f;
        scrollBarPosition.y += labelPosition.height;

        // Display text
        if (leftValue == 0 && rightValue < 2)
        {
            GUI.Label(position, text + ": " + (value * 100f).ToString("0") + "%", "button");
        }
        else
        {
            if (rightValue - leftValue <= 5)
            {
                GUI.Label(position, text + ": " + value.ToString("0.0"), "button");
            }
            else
            {
                GUI.Label(position, text + ": " + value.ToString("0"), "button");
            }
        }

        // Same thumb swap as HorizontalScrollbar, sized to the bar's reduced height.
        GUIStyle oldStyle = GUI.skin.horizontalScrollbarThumb;
        GUIStyle newStyle = new GUIStyle(GUI.skin.horizontalScrollbarThumb);
        newStyle.fixedHeight = scrollBarPosition.height;
        GUI.skin.horizontalScrollbarThumb = newStyle;
        
        value = GUI.HorizontalScrollbar(scrollBarPosition, value, size, leftValue, rightValue);

        GUI.skin.horizontalScrollbarThumb = oldStyle;

        return value;
    }

    public bool TextureButton(int buttonID, Texture texture, int rowSpan = 1, int columnSpan = 1)
    {
        // buttonID is used as the row, always in column 0.
        Rect position = GetLocation(buttonID, 0, rowSpan, columnSpan);

        GUI.DrawTexture(position, texture);

        // Returns true on every pass while the left mouse button is held over the image, not once
        // per click, and plays no sound.
        if (Input.GetMouseButton(0) && position.Contains(Event.current.mousePosition))
        {
            return true;
        }

        return false;
    }

    public void DrawTexture(Texture image, ScaleMode scaleMode, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        GUI.DrawTexture(GetLocation(row, column, rowSpan, columnSpan), image, scaleMode);
    }

    public string TextArea(string text, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        return GUI.TextArea(GetLocation(row, column, rowSpan, columnSpan), text, centerStyle);
    }

    public string TextField(string text, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        return GUI.TextField(GetLocation(row, column, rowSpan, columnSpan), text, centerStyle);
    }

    public string PasswordField(string text, char maskChar, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        return GUI.PasswordField(GetLocation(row, column, rowSpan, columnSpan), text, maskChar, centerStyle);
    }

    public bool Toggle(bool value, string text, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        
        // The empty label draws the centred-style background, and the toggle is then drawn over
        // the same cell.
        Label("", row, column, rowSpan, columnSpan);

        return GUI.Toggle(GetLocation(row, column, rowSpan, columnSpan), value, text);
    }

    /// <summary>
    /// Shows trueText while value is true and falseText otherwise; both branches draw the same
    /// background first.
    /// </summary>
    public bool Toggle(bool value, string trueText, string falseText, int row, int column, int rowSpan = 1, int columnSpan = 1)
    {
        bool returnVal = false;

        if (value)
        {   
            Label("", row, column, rowSpan, columnSpan);

            returnVal = GUI.Toggle(GetLocation(row, column, rowSpan, columnSpan), value, trueText);
        }
        else
        {
            Label("", row, column, rowSpan, columnSpan);

            returnVal = GUI.Toggle(GetLocation(row, column, rowSpan, columnSpan), value, falseText);
        }

        return returnVal;
    }
}
