/*
 * Puts the renderers under this object just above or just below an NGUI widget's draw call in
 * render order. After OnEnable or SetDirty, Update picks TargetWidget, or TargetWidgetSecond if
 * the first has no draw call, and retries every frame until one has a draw call. It then writes
 * that draw call's render queue plus or minus one into each child renderer's materials.
 * SetTargetWidgetWithPanel chooses the panel widget whose draw call has the highest render queue.
 */
using UnityEngine;

public class UISortBehavior : MonoBehaviour
{
    public UIWidget TargetWidget;
    public UIWidget TargetWidgetSecond;

    public bool OntheTarget = true;

    private bool _isDirty;

    private UIWidget _curTargetWidget;

    private void OnEnable()
    {
        _isDirty = true;
    }

    public void SetDirty()
    {
        _isDirty = true;
    }

    private void Update()
    {
        if ( _isDirty ) {

            if ( TargetWidget != null && TargetWidget.drawCall != null ) {
                _curTargetWidget = TargetWidget;

            } else if ( TargetWidgetSecond != null && TargetWidgetSecond.drawCall != null ) {
                _curTargetWidget = TargetWidgetSecond;
            }

            if ( _curTargetWidget == null || _curTargetWidget.drawCall == null ) {
                return;
            }

            UpdateRenderQueue();

            _isDirty = false;
        }
    }

    public void UpdateRenderQueue()
    {
        Renderer[] renderers = GetComponentsInChildren< Renderer >();

        int renderQueue = 3000;

        if ( _curTargetWidget != null && _curTargetWidget.drawCall != null ) {
            // For example, a draw-call queue of 3005 gives 3006 when OntheTarget is set and 3004
            // when it is not. Without a target the queue is 3000.
            renderQueue = _curTargetWidget.drawCall.renderQueue + ( OntheTarget ? 1 : -1 );
        }

        for ( int j = 0; j < renderers.Length; ++j ) {
            // Renderer.materials returns per-renderer instances, so setting renderQueue here does
            // not change materials that other objects share.
            Material[] materials = renderers[ j ].materials;

            foreach ( Material m in materials ) {
                m.renderQueue = renderQueue;
            }
        }

        // The target is cleared so the next dirty pass selects a widget again.
        _curTargetWidget = null;
    }

    public void SetTargetWidgetWithPanel( UIPanel panel )
    {
        if ( panel == null ) {
            return;
        }

        UIWidget[] widgets = panel.GetComponentsInChildren< UIWidget >();

        // If no widget has a draw call, index stays 0 and the first widget becomes the target.
        if ( widgets.Length > 0 ) {
            int rederQueue = 0;
            int index = 0;

            for ( int i = 0; i < widgets.Length; ++i ) {
                if ( widgets[ i ].drawCall == null ) {
                    continue;
                }

                if ( widgets[ i ].drawCall.renderQueue > rederQueue ) {
                    rederQueue = widgets[ i ].drawCall.renderQueue;
                    index = i;
                }
            }

            TargetWidget = widgets[ index ];
            _curTargetWidget = TargetWidget;
        }
    }
}
