/*
 * UI Graphic that meshes a filled regular polygon approximating a circle, also rebuilt in edit
 * mode. Each side adds four vertices (center, rim point, next rim point, center), making a quad
 * that collapses into one triangular wedge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CircleImage : Graphic {
    public float radius = 100f;
    /// <summary>
    /// A float compared against an int counter, so the loop runs while i &lt; sides; 40 gives 40
    /// wedges of 9 degrees each.
    /// </summary>
    public float sides = 40f;
    public float startAngle = 45f;
    private float startAngleRadian;

    /// <summary>
    /// The center sits at the local origin and radius is absolute, so the shape ignores the rect's
    /// size.
    /// </summary>
    private Vector2 center = Vector2.zero;
    private Vector2 corner = Vector2.zero;

    protected override void OnFillVBO( List<UIVertex> vbo ) {

        startAngleRadian = Mathf.Deg2Rad * startAngle;

        vbo.Clear();
        float angleStep = 2 * Mathf.PI / sides;
        float angle = startAngleRadian;
        UIVertex vert = UIVertex.simpleVert;
        // Example: sides 4 with startAngle 45 places rim points at 45, 135, 225 and 315 degrees,
        // an axis-aligned square with corners at (±70.7, ±70.7) for radius 100.
        for( int i = 0; i < sides; i++ ) {
            vert.position = center;
            vert.color = color;
            vbo.Add( vert );

            corner.x = radius * Mathf.Cos( angle );
            corner.y = radius * Mathf.Sin( angle );

            vert.position = corner;
            vert.color = color;
            vbo.Add( vert );

            angle += angleStep;
            corner.x = radius * Mathf.Cos( angle );
            corner.y = radius * Mathf.Sin( angle );

            vert.position = corner;
            vert.color = color;
            vbo.Add( vert );
            
            vert.position = center;
            vert.color = color;
            vbo.Add( vert );
        }
    }
}
