/*
 * A mixer cell builds two input gates and one output gate. Once pigments sit on both inputs and
 * the output gate is free, it destroys them and spawns one pigment with a color computed from
 * theirs. In Plus mode, two pure red, green or blue inputs add channel by channel, capped at 255.
 * Other Plus pairs are blended per channel by stepping through a fixed descending value list. Any
 * other mode leaves every channel at 0, giving opaque black. Like the other cells, it clears
 * itself and re-aims its gates when its parent rotates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Directions;
using static Gates;
using static Types;

public class MixerAgent : CellAgent
{
    public MixerSubType mType;
    public bool spawnFromMixer;
    public Color color;
    private List<byte> colorSet;
    /// <summary>
    /// Holds pure red, blue and green as Color32, so Contains matches only those exact channel
    /// values.
    /// </summary>
    private List<Color32> rgbColors;

    /// <summary>
    /// Both lists are filled in the constructor, so they exist before Start or Update runs.
    /// </summary>
    public MixerAgent()
    {
        colorSet = new() { 255, 230, 204, 179, 153, 128, 102, 77, 51, 26, 0 };
        rgbColors = new()
        {
            Color.red,
            Color.blue,
            Color.green
        };
    }

    private void Start()
    {
        InitAgent();

        List<GateType> gates = new() { GateType.L0Gate_m, GateType.L1Gate_m, GateType.RGate_m };
        foreach (GateType gate in gates)
        {
            GateSubType[] subTypes = GateSubTypes(gate);
            foreach (GateSubType type in subTypes)
            {
                InitGate(gate, type, SubGateFunction(gate, type));
            }
        }
    }

    private void Update()
    {
        if (pause) return;

        currentDirection = GetDirectionForAngle(transform.parent.localRotation.eulerAngles.z);

        Resetter();

        MixerOperation();
    }

    private void MixerOperation()
    {
        if (l0Obj != null && l1Obj != null)
        {
            // The output gate is found by the child name that InitGate gives it.
            Transform gateOut = transform.Find($"{GateType.RGate_m}-{GateSubType.G1}");


            // Mixing waits while the output gate is occupied, and the two inputs stay recorded
            // until it frees.
            if (gateOut.GetComponent<GateKeeper>().isFree)
            {
                Color32 c0 = l0Obj.transform.GetComponentInChildren<SpriteRenderer>().color;
                Color32 c1 = l1Obj.transform.GetComponentInChildren<SpriteRenderer>().color;
                byte[] c = new byte[3];

                if (mType == MixerSubType.Plus)
                {
                    if (rgbColors.Contains(c0) && rgbColors.Contains(c1))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // For example, red (255,0,0) plus green (0,255,0) gives (255,255,0).
                            // Min keeps any sum from wrapping in the byte cast.
                            c[i] = (byte)Mathf.Min(c0[i] + c1[i], 255);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // Each channel looks up both values' positions in colorSet and halves
                            // the gap with integer division. It then steps that far from the
                            // larger value's position toward the smaller one. For example,
                            // positions 2 and 7 give diff 2 and the result colorSet[4]. Equal
                            // values are copied unchanged.
                            int diff = Mathf.Abs(colorSet.IndexOf(c0[i]) - colorSet.IndexOf(c1[i])) / 2;

                            if (c0[i] > c1[i])
                            {
                                c[i] = colorSet[colorSet.IndexOf(c0[i]) + diff];
                            }
                            else if (c0[i] < c1[i])
                            {
                                c[i] = colorSet[colorSet.IndexOf(c1[i]) + diff];
                            }
                            else
                            {
                                c[i] = c0[i];
                            }
                        }
                    }
                }

                // spawnPos moves to the output gate and stays there for later SpawnFromMixer
                // calls.
                spawnPos = gateOut.position;
                // The inputs are unregistered, destroyed and nulled, so no new mix happens until
                // both input slots are filled again.
                RemoveObject(l0Obj);
                Destroy(l0Obj);
                l0Obj = null;
                RemoveObject(l1Obj);
                Destroy(l1Obj);
                l1Obj = null;

                color = new Color32(c[0], c[1], c[2], 255);
                Debug.Log(ColorUtility.ToHtmlStringRGBA(c0) + " [" + mType + "] " + ColorUtility.ToHtmlStringRGBA(c1) + " = " + ColorUtility.ToHtmlStringRGBA(color));
                SpawnElement(spawnPos, color);
            }
        }
    }

    /// <summary>
    /// Spawns another pigment with the last mixed color at the last spawn position, then clears the
    /// flag.
    /// </summary>
    public void SpawnFromMixer()
    {
        SpawnElement(spawnPos, color);
        spawnFromMixer = false;
    }

    /// <summary>
    /// Fades the element's sprite to transparent over time seconds, then unregisters and destroys
    /// it. The loop ends early if the element is already gone.
    /// </summary>
    IEnumerator FadeOutAndDestroyObject(float time, GameObject element, Color startingColor)
    {
        float passedTime = 0f;

        Color finalColor = new(startingColor.r, startingColor.g, startingColor.b, 0f);

        while (passedTime < time)
        {
            if (element == null) break;

            element.transform.GetComponentInChildren<SpriteRenderer>().color = Color.Lerp(startingColor, finalColor, passedTime / time);

            passedTime += Time.deltaTime;

            yield return null;
        }

        RemoveObject(element);
        Destroy(element);
    }
}
