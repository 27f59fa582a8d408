/*
 * Drives the build toolbar. Every click clears the outline on all listed buttons, outlines the
 * clicked one, then invokes the matching public Action if something has subscribed. Other code
 * hooks into the toolbar by assigning or adding to these Action fields. The minus, multiply and
 * divide mixer buttons are switched off in Start and have no Action, so the plus mixer is the only
 * mixer that can be chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Manager : MonoBehaviour
{
    public Button Red_Bucket_B;
    public Button Green_Bucket_B;
    public Button Blue_Bucket_B;
    public Button Black_Bucket_B;
    public Button White_Bucket_B;

    public Button Plus_Mixer_B;
    public Button Minus_Mixer_B;
    public Button Multiply_Mixer_B;
    public Button Divide_Mixer_B;

    public Button L_R_Transporter_B;
    public Button L_T_Transporter_B;
    public Button L_B_Transporter_B;
    public Button L_TR_Transporter_B;
    public Button L_RB_Transporter_B;
    public Button L_TRB_Transporter_B;
    public Button DragAndDraw_Transporter_B;
    public Button Storage_B;

    public Button RotateR_B;
    public Button RotateL_B;

    /// <summary>
    /// Start fills this list and replaces anything set in the Inspector. It holds every button
    /// whose outline is cleared on a click, and it leaves out the three disabled mixer buttons.
    /// </summary>
    public List<Button> list_B;

    /// <summary>
    /// These stay null until other code subscribes. The ?.Invoke calls skip a null Action, so a
    /// button with no handler only changes the highlight.
    /// </summary>
    public Action Red_Bucket_A;
    public Action Green_Bucket_A;
    public Action Blue_Bucket_A;
    public Action Black_Bucket_A;
    public Action White_Bucket_A;

    public Action Plus_Mixer_A;

    public Action L_R_Transporter_A;
    public Action L_T_Transporter_A;
    public Action L_B_Transporter_A;
    public Action L_TR_Transporter_A;
    public Action L_RB_Transporter_A;
    public Action L_TRB_Transporter_A;
    public Action DragAndDraw_Transporter_A;
    public Action Storage_A;

    public Action RotateR_A;
    public Action RotateL_A;

    void Start()
    {
        list_B = new List<Button>();
        list_B.Add(Red_Bucket_B);
        list_B.Add(Green_Bucket_B);
        list_B.Add(Blue_Bucket_B);
        list_B.Add(Black_Bucket_B);
        list_B.Add(White_Bucket_B);
        list_B.Add(Plus_Mixer_B);
        list_B.Add(L_R_Transporter_B);
        list_B.Add(L_T_Transporter_B);
        list_B.Add(L_B_Transporter_B);
        list_B.Add(L_TR_Transporter_B);
        list_B.Add(L_RB_Transporter_B);
        list_B.Add(L_TRB_Transporter_B);
        list_B.Add(DragAndDraw_Transporter_B);
        list_B.Add(Storage_B);
        list_B.Add(RotateR_B);
        list_B.Add(RotateL_B);


        // Turning off the Button component stops it reacting to clicks, while its graphics stay on
        // screen.
        Minus_Mixer_B.enabled = false;
        Multiply_Mixer_B.enabled = false;
        Divide_Mixer_B.enabled = false;


        // Every listener follows the same order: clear every outline, enable the clicked one, then
        // run its Action. Swapping the first two steps would leave no button highlighted.
        Red_Bucket_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(Red_Bucket_B);
            Red_Bucket_A?.Invoke();

        });
        Green_Bucket_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(Green_Bucket_B);
            Green_Bucket_A?.Invoke();
        });
        Blue_Bucket_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(Blue_Bucket_B);
            Blue_Bucket_A?.Invoke();

        });
        Black_Bucket_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(Black_Bucket_B);
            Black_Bucket_A?.Invoke();

        });
        White_Bucket_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(White_Bucket_B);
            White_Bucket_A?.Invoke();
        });
        Plus_Mixer_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(Plus_Mixer_B);
            Plus_Mixer_A?.Invoke();
        });
        L_R_Transporter_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(L_R_Transporter_B);
            L_R_Transporter_A?.Invoke();
        });
        L_T_Transporter_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(L_T_Transporter_B);
            L_T_Transporter_A?.Invoke();
        });
        L_B_Transporter_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(L_B_Transporter_B);
            L_B_Transporter_A?.Invoke();
        });
        L_TR_Transporter_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(L_TR_Transporter_B);
            L_TR_Transporter_A?.Invoke();
        });
        L_RB_Transporter_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(L_RB_Transporter_B);
            L_RB_Transporter_A?.Invoke();
        });
        L_TRB_Transporter_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(L_TRB_Transporter_B);
            L_TRB_Transporter_A?.Invoke();
        });
        DragAndDraw_Transporter_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(DragAndDraw_Transporter_B);
            DragAndDraw_Transporter_A?.Invoke();
        });
        Storage_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(Storage_B);
            Storage_A?.Invoke();
        });
        // The rotate buttons also take the highlight, so after a rotate click no piece button
        // stays outlined.
        RotateR_B.onClick.AddListener(() =>
        {
            DisableAllButtonOutlines();
            ModifyAButtonOutline(RotateR_B);
            RotateR_A?.Invoke();
        });
        RotateL_B.onClick.AddListener(() =>
         {
             DisableAllButtonOutlines();
             ModifyAButtonOutline(RotateL_B);
             RotateL_A?.Invoke();
         });
    }

    /// <summary>
    /// The button must carry an Outline component, or GetComponent finds nothing to enable.
    /// </summary>
    public void ModifyAButtonOutline(Button button)
    {
        Outline outline = button.GetComponent<Outline>();
        outline.enabled = true;
    }

    /// <summary>
    /// Covers only the buttons in list_B, so Start must have filled the list first, and every
    /// listed button needs an Outline.
    /// </summary>
    public void DisableAllButtonOutlines()
    {
        foreach (var item in list_B)
        {
            Outline outline = item.GetComponent<Outline>();
            outline.enabled = false;
        }
    }


}
