/*
 * Inspector data for one store entry: skill, category, tier, text, price, ownership, colour.
 */
using UnityEngine;

public class SkillStoreItem : MonoBehaviour
{
    public Skills skill;
    public SkillType type;
    public int num;
    public string name;
    [Multiline]
    public string description;
    public int price;
    public bool haveAlready;
    public Color color;
}
