/*
 * Builds a staggered grid of white palette cells on a UI panel from a fixed list of hex codes,
 * then tints a cell when a matching color is reported. Start splits the list into codes, and
 * fifteen row loops place 139 cells from the top row down. They take codes in list order through a
 * shared counter. Each cell is a child of progressPanel named "#RRGGBB", and UpdateProgress finds
 * cells by that name, so Start must run before any tinting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressManager : MonoBehaviour
{
    /// <summary>
    /// Parent of every generated cell. UpdateProgress searches only its direct children.
    /// </summary>
    public GameObject progressPanel;
    public Sprite pallete;
    // colors
    void Start() {
        // Codes are separated by spaces and rows by newlines. The row lengths here match what the
        // placement loops below take in order.
        string data = 
@"
006699 0099CC 0066CC 0033CC 0000FF 3333FF 
003366 336699 3366CC 003399 000099 0000CC 000066 
006666 006699 0099CC 0066CC 0033CC 0000FF 3333FF 333399 
669999 009999 33CCCC 00CCFF 0099FF 0066FF 3366FF 3333CC 666699 
339966 00CC99 00FFCC 00FFFF 33CCFF 3399FF 6699FF 6666FF 6600FF 6600CC 
339933 00CC66 00FF99 66FFCC 66FFFF 66CCFF 99CCFF 9999FF 9966FF 9933FF 9900FF 
006600 00CC00 00FF00 66FF99 99FFCC CCFFFF CCCCFF CC99FF CC66FF CC33FF CC00FF 9900CC 
003300 009933 33CC33 66FF66 99FF99 CCFFCC FFFFFF FFCCFF FF99FF FF66FF FF00FF CC00CC 660000 
336600 009900 66FF33 99FF66 CCFF99 FFFFCC FFCCCC FF99CC FF66CC FF33CC CC0099 993399 
333300 669900 99FF33 CCFF66 FFFF99 FFCC99 FF9999 FF6699 FF3399 CC3399 990099 
666633 99CC00 CCFF33 FFFF66 FFCC66 FF9966 FF6666 FF0066 CC6699 993366 
999966 CCCC00 FFFF00 FFCC00 FF9933 FF6600 FF6666 FF0066 660033 
996633 CC9900 FF9900 CC6600 FF3300 FF0000 CC0000 990033 
663300 996600 CC3300 993300 990000 990000 993333 
CC9900 FF9900 CC6600 FF3300 FF0000 CC0000";

        List<string> codes = new List<string>();
        string[] lines = data.Split(new char[] { '\n' });
        foreach (string line in lines) {
            string[] codesText = line.Split(new char[] { ' ' });
            foreach(string code in codesText) {
                // The length test drops the empty pieces left by the leading newline and by
                // trailing spaces.
                if(code.Length > 4) {
                    codes.Add(code);
                }
            }
        }

        // Gap between cells. One horizontal step is colorContSize + sqSize = 64. Rows sit 60 - 2*4
        // = 52 apart, less than the cell height.
        int sqSize = 4;
        int colorContSize = 60;
        // One index runs across all the loops, so they must stay in this order and together take
        // no more codes than the list holds, or codes[counter++] throws.
        int counter = 0;
        // Rows alternate between an even width shifted by colorContSize / 2 = 30 and an odd width
        // with no shift, which keeps each row centred on x = 0. Here i runs from -3 to 2, giving x
        // from -162 to 158 at y = 52 * 7 = 364.
        for (int i = -3; i < 3; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * 7),
                    "#" + codes[counter++]);
        }
        for (int i = -3; i < 4; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize),
                    (colorContSize - 2 * sqSize) * 6),
                    "#" + codes[counter++]);
        }
        for (int i = -4; i < 4; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * 5),
                    "#" + codes[counter++]);
        }
        for (int i = -4; i < 5; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize),
                    (colorContSize - 2 * sqSize) * 4),
                    "#" + codes[counter++]);
        }
        for (int i = -5; i < 5; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * 3),
                    "#" + codes[counter++]);
        }
        for (int i = -5; i < 6; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize),
                    (colorContSize - 2 * sqSize) * 2),
                    "#" + codes[counter++]);
        }
        for (int i = -6; i < 6; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * 1),
                    "#" + codes[counter++]);
        }
        // The widest row: thirteen cells from x = -384 to 384 on y = 0. Rows below it shrink
        // again.
        for (int i = -6; i < 7; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize),
                    (colorContSize - 2 * sqSize) * 0),
                    "#" + codes[counter++]);
        }
        for (int i = -6; i < 6; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * -1),
                    "#" + codes[counter++]);
        }
        for (int i = -5; i < 6; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize),
                    (colorContSize - 2 * sqSize) * -2),
                    "#" + codes[counter++]);
        }
        for (int i = -5; i < 5; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * -3),
                    "#" + codes[counter++]);
        }
        for (int i = -4; i < 5; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize),
                    (colorContSize - 2 * sqSize) * -4),
                    "#" + codes[counter++]);
        }
        for (int i = -4; i < 4; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * -5),
                    "#" + codes[counter++]);
        }
        for (int i = -3; i < 4; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize),
                    (colorContSize - 2 * sqSize) * -6),
                    "#" + codes[counter++]);
        }
        // The bottom row mirrors the top one at y = -364 and takes the last six codes.
        for (int i = -3; i < 3; i++) {
            CreateColorContainer(
                new Vector2(
                    i * (colorContSize + sqSize) + colorContSize / 2,
                    (colorContSize - 2 * sqSize) * -7),
                    "#" + codes[counter++]);
        }
    }

    private void CreateColorContainer(Vector2 pos, string colorHexString) {
        Color color;
        ColorUtility.TryParseHtmlString(colorHexString, out color);
        // The name is the "#RRGGBB" string that UpdateProgress looks up. Parenting with
        // worldPositionStays false keeps local values rather than recomputing them against the
        // panel.
        GameObject child = new GameObject(colorHexString);
        // Set the parent of the new object to the progress panel.
        child.transform.SetParent(progressPanel.transform, false);
        RectTransform rect = child.AddComponent<RectTransform>();
        // Both anchors sit at the panel centre, so anchoredPosition is an offset from that centre.
        rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchorMax = new Vector2(0.5f, 0.5f);
        Image image = child.AddComponent<Image>();
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
        image.sprite = pallete;
        // Cells start white, and only UpdateProgress changes this.
        image.color = Color.white;
        rect.anchoredPosition = pos;
    }

    /// <summary>
    /// Alpha is ignored. A color that is not in the list finds no cell, and nothing changes.
    /// </summary>
    public void UpdateProgress(Color color) {
        // Converts to six upper-case hex digits from 8-bit channels, so Color(1, 1, 1) gives
        // "FFFFFF". Only colors that convert to a listed code match.
        string colorHex = ColorUtility.ToHtmlStringRGB(color);
        // Find with a plain name searches only direct children, which is where
        // CreateColorContainer puts every cell.
        Transform transform = progressPanel.transform.Find("#" + colorHex);
        if(transform != null) {
            transform.GetComponent<Image>().color = color;
        }
    }
}
