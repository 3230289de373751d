/*
 * Serializable record of a name, price and number, all strings, plus a sprite.
 */
using System;


[System.Serializable]
public class Item {
    public string name;
    public string price;
    public string number;
    public UnityEngine.Sprite image;

}
