/*
 * Mirrors a ScrollRect's vertical position on a slider and tracks whether the user is dragging.
 * Both are reset to the top (1) on the first Start and on each later enable. The exception is the
 * one enable right after SetComingFromInfo(true), which keeps the current position and clears the
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollbarScript : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

    public Slider slider;
    private bool _scrolling;
    private bool _init,_comingFromInfo;

    private void Awake() {
        
    }

    private void Start() {
        Init();
        _init = true;
    }

    private void OnEnable() {
        if (_init) {
            if (!_comingFromInfo)
                Init();
            else
                _comingFromInfo = false;
        }
    }

    public void Init() {
        GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        slider.value = 1;
    }

    public void OnBeginDrag(PointerEventData data) {
        _scrolling = true;
    }

    public void OnEndDrag(PointerEventData data) {
        _scrolling = false;
    }

    public void UpdateScrollbar() {
        slider.value = GetComponent<ScrollRect>().verticalNormalizedPosition;
    }

    public bool GetIsScrolling() {
        return _scrolling;
    }

    public void SetComingFromInfo(bool value) {
        _comingFromInfo = value;
    }
}
