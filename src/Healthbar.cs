/*
 * Draws a health bar by shrinking a foreground sprite, sliding it along x and recoloring it from a
 * gradient. Initialize must run first, since it rebuilds the offset curve and sets maxHP and
 * stepOneHP for UpdateHealthbar.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{
    [SerializeField] AnimationCurve curveOffsetX;
    [SerializeField] Gradient colorGrad;
    [SerializeField] SpriteRenderer foreground;

    float stepOneHP;
    float maxHP;

    public void Initialize(float healthPoint, float min = -0.339f)
    {
        curveOffsetX.keys = new Keyframe[0];

        float deltaOffset = 0.32f / healthPoint;

        // The two keys map 0 HP to min and full HP to 0 as the foreground's local x.
        curveOffsetX.AddKey(new Keyframe(0, min, deltaOffset, deltaOffset));
        curveOffsetX.AddKey(new Keyframe(healthPoint, 0, deltaOffset, deltaOffset));

        SpriteRenderer renderer = GetComponent<SpriteRenderer>();

        maxHP = healthPoint;
        // Width per health point from this object's SpriteRenderer; width 2 and 10 HP give 0.2, so
        // 5 HP draws width 1.
        stepOneHP = renderer.size.x / healthPoint;

        UpdateHealthbar(healthPoint);
    }

    public void UpdateHealthbar(float currentHP)
    {
        currentHP = Mathf.Clamp(currentHP, 0, maxHP);

        // Считаем сколько пикселей отнять
        foreground.size = new Vector2(currentHP * stepOneHP, foreground.size.y);
        foreground.transform.localPosition = new Vector3(curveOffsetX.Evaluate(currentHP), 0, -0.1f);     
        // The gradient is sampled by health fraction, 0 to 1.
        foreground.color = colorGrad.Evaluate(currentHP / maxHP);
    }
}
