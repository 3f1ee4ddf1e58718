/*
 * Evaluates a list of requirements against scene state and fires a true or false action. Each
 * requirement names a target component, a check type and a comparison; Awake resolves the targets,
 * then IsTrueCondition combines the checks, all with And when every operator is And and otherwise
 * left to right. CheckCondition and the CheckAll variants call IsTrueCondition and fire the
 * matching action for this Condition or for every Condition on the GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class Condition : ConditionBase
{
    [System.Serializable]
    public class Requirement
    {
        public enum Condition
        {
            True,
            False,
            Greater,
            Less,
        }

        public enum Operator
        {
            And,
            Or,
        }

        /// <summary>
        /// Members carry explicit numbers because Unity stores enum fields by value; changing a
        /// number would alter which check saved data selects.
        /// </summary>
        public enum Type
        {
            ObjectActive        = 0,
            ScriptEnabled       = 1,
            ValueBool           = 5,
            ValueInt            = 6,
            ValueFloat          = 7,
            ValueString         = 8,
            ValueVector2        = 9,
            ValueRect           = 4,
            Condition           = 10,
            Position            = 11,
            Rotation            = 12,
            Scale               = 13,
            PositionRange       = 21,
            Touchable           = 31,
            AnimationPlaying    = 101,
            InventoryContains   = 120,
            InventoryIsFull     = 121,
            InventoryActive     = 122,
            SpriteIndex         = 140,
        }

        public UnityEngine.Component target;
        public bool targetFromValue;
        public Operator @operator;
        public Type type;
        public Condition condition;
        [Space(5)]
        public RectTransform rectValue;
        public Vector2 value;
        public int intValue;
        public float floatValue;
        public bool checkX;
        public bool checkY;

        public ValueStruct Value;

        public Requirement()
        {
        }

        /// <summary>
        /// Copies every field one by one, so a field added to Requirement has to be added here as
        /// well.
        /// </summary>
        public Requirement(Requirement requirement)
        {
            target = requirement.target;
            targetFromValue = requirement.targetFromValue;
            @operator = requirement.@operator;
            type = requirement.type;
            condition = requirement.condition;
            rectValue = requirement.rectValue;
            value = requirement.value;
            intValue = requirement.intValue;
            floatValue = requirement.floatValue;
            checkX = requirement.checkX;
            checkY = requirement.checkY;
            Value = requirement.Value;
        }

        /// <summary>
        /// Must run before Check. A missing target defaults to the owner's RectTransform first, so
        /// targetFromValue with no target reads the Value component on the owner itself.
        /// </summary>
        public void Initialize(RectTransform self)
        {
            if (!target)
            {
                target = self;
            }
            if (targetFromValue)
            {
                target = target.GetComponent<Value>().Rect;
            }
        }

        /// <summary>
        /// The boolean-style checks treat True as the state itself and every other condition as its
        /// negation, while the numeric checks use all four. Any type or condition without its own
        /// return ends at false.
        /// </summary>
        public bool Check()
        {
            switch (type)
            {
                case Type.Position:
                case Type.Rotation:
                case Type.Scale:
                    {
                        var current = Vector2.zero;
                        switch (type)
                        {
                            case Type.Position:
                                current = ((RectTransform)target).anchoredPosition;
                                // A set rectValue overwrites the stored value on every check, so
                                // its live position, rotation or scale becomes the comparison.
                                if (rectValue)
                                {
                                    value = rectValue.anchoredPosition;
                                }
                                break;
                            case Type.Rotation:
                                // Rotation compares the z component of the world rotation
                                // quaternion rather than an angle, and only x is filled, so
                                // current.y stays 0.
                                current.x = ((RectTransform)target).rotation.z;
                                if (rectValue)
                                {
                                    value.x = rectValue.rotation.z;
                                }
                                break;
                            case Type.Scale:
                                current = ((RectTransform)target).localScale;
                                if (rectValue)
                                {
                                    value = rectValue.localScale;
                                }
                                break;
                        }

                        // An unchecked axis always passes, and with both off every comparison is
                        // true. Example: Greater with checkX only, current (5, 0) and value (3, 9)
                        // gives true.
                        switch (condition)
                        {
                            case Condition.Greater:
                                if ((!checkX || current.x > value.x) && (!checkY || current.y > value.y))
                                {
                                    return true;
                                }
                                break;
                            case Condition.Less:
                                if ((!checkX || current.x < value.x) && (!checkY || current.y < value.y))
                                {
                                    return true;
                                }
                                break;
                            case Condition.True:
                                if ((!checkX || current.x == value.x) && (!checkY || current.y == value.y))
                                {
                                    return true;
                                }
                                break;
                            case Condition.False:
                                if ((!checkX || current.x != value.x) && (!checkY || current.y != value.y))
                                {
                                    return true;
                                }
                                break;
                        }
                        break;
                    }
                case Type.ObjectActive:
                    {
                        // Uses activeSelf, so a target whose parent is inactive still counts as
                        // active.
                        var state = target.gameObject.activeSelf;
                        return condition == Condition.True ? state : !state;
                    }
                case Type.ScriptEnabled:
                    {
                        // A Behaviour counts by its enabled flag; any other component by being there.
                        bool state = target is Behaviour behaviour ? behaviour.enabled : target;
                        return condition == Condition.True ? state : !state;
                    }
                case Type.ValueRect:
                    {
                        var current = target.GetComponent<Value>().Rect;
                        // Compares object references, so it holds only for the same RectTransform
                        // instance.
                        return condition == Condition.True ? current == rectValue : current != rectValue;
                    }
                case Type.ValueBool:
                    {
                        var state = target.GetComponent<Value>().Bool;
                        return condition == Condition.True ? state : !state;
                    }
                case Type.ValueInt:
                    {
                        // Example: intValue 3 with Less is true for 2 and false for 3.
                        var current = target.GetComponent<Value>().Int;
                        if (condition == Condition.True)
                        {
                            return current == intValue;
                        }
                        else if (condition == Condition.False)
                        {
                            return current != intValue;
                        }
                        else if (condition == Condition.Greater)
                        {
                            return current > intValue;
                        }
                        else if (condition == Condition.Less)
                        {
                            return current < intValue;
                        }
                    }
                    break;
                // Evaluates another ConditionBase on the target, which can itself be a Condition
                // or a ConditionChecker.
                case Type.Condition:
                    {
                        var state = target.GetComponent<ConditionBase>().IsTrueCondition();
                        return condition == Condition.True ? state : !state;
                    }
                case Type.PositionRange:
                    {
                        var rect = target.GetComponent<RectTransform>();
                        Vector4 range;
                        Vector2 pos;
                        // With rectValue set, the range is that rect's area around its anchored
                        // position. Without it, value.x is the minimum and value.y the maximum on
                        // each checked axis; an unchecked axis becomes 0 within 0..0 and always passes.
                        if (rectValue)
                        {
                            // Example: rectValue anchored at (100, 50) with a 40 by 20 rect and a
                            // centred pivot has rect x -20, y -10, xMax 20, yMax 10, so the range
                            // is 80..120 on x and 40..60 on y.
                            var area = rectValue.rect;
                            var at = rectValue.anchoredPosition;
                            range = new Vector4(at.x + area.x, at.y + area.y, at.x + area.xMax, at.y + area.yMax);
                            pos = rect.anchoredPosition;
                        }
                        else
                        {
                            range = new Vector4(checkX ? value.x : 0, checkY ? value.x : 0, checkX ? value.y : 0, checkY ? value.y : 0);
                            pos = new Vector2(checkX ? rect.anchoredPosition.x : 0, checkY ? rect.anchoredPosition.y : 0);
                        }
                        // Edges count as inside; Greater and Less have no branch here and end at
                        // false.
                        var check =
                            pos.x >= range.x && pos.y >= range.y && pos.x <= range.z && pos.y <= range.w;
                        if (condition == Condition.True)
                        {
                            return check;
                        }
                        else if (condition == Condition.False)
                        {
                            return !check;
                        }
                    }
                    break;
                case Type.Touchable:
                    {
                        var state = target.GetComponent<Touchable>().touchable;
                        return condition == Condition.True ? state : !state;
                    }

                case Type.AnimationPlaying:
                    {
                        var tween = target.GetComponent<DOTweenAnimation>().tween;
                        // A tween that was never created counts as not playing; the Entity's own
                        // tweens are consulted only when the DOTween animation is idle.
                        var state = tween != null && tween.IsPlaying();

                        if (!state)
                        {
                            var entity = target.GetComponent<Entity>();
                            if (entity)
                            {
                                state = entity.isCustomTweensPlaying();
                            }
                        }

                        return condition == Condition.True ? state : !state;
                    }
                case Type.InventoryContains:
                    {
                        // These three read the inventory manager singleton; InventoryIsFull
                        // ignores the target.
                        var state = GameObjectSingleton<InventoryManager>.Inst.ContainsItem(target.GetComponent<InventoryItem>());
                        return condition == Condition.True ? state : !state;
                    }
                case Type.InventoryIsFull:
                    {
                        var state = GameObjectSingleton<InventoryManager>.Inst.IsFull;
                        return condition == Condition.True ? state : !state;
                    }
                case Type.InventoryActive:
                    {
                        var state = GameObjectSingleton<InventoryManager>.Inst.IsActiveItemEquals(target.GetComponent<InventoryItem>());
                        return condition == Condition.True ? state : !state;
                    }
                case Type.SpriteIndex:
                    {
                        // Compares the ChangeSprite's current index with intValue, using all four
                        // conditions.
                        var cs = target.GetComponent<ChangeSprite>();
                        if (condition == Condition.True)
                        {
                            return cs.SpriteIndex == intValue;
                        }
                        else if (condition == Condition.False)
                        {
                            return cs.SpriteIndex != intValue;
                        }
                        else if (condition == Condition.Greater)
                        {
                            return cs.SpriteIndex > intValue;
                        }
                        else if (condition == Condition.Less)
                        {
                            return cs.SpriteIndex < intValue;
                        }
                    }
                    break;
            }

            return false;
        }
    }

    /// <summary>
    /// When set, IsTrueCondition returns false while this component or its GameObject is inactive,
    /// without checking any requirement.
    /// </summary>
    public bool onlyWhenEnabled;
    /// <summary>
    /// FormerlySerializedAs keeps actions saved under the old field name.
    /// </summary>
    [FormerlySerializedAs("onElseAction")]
    [Space(5)]
    public UnityEvent onFalseAction = new UnityEvent();
    [Space(5)]
    public List<Requirement> requirements;

    /// <summary>
    /// Resolves every requirement's target once; Check relies on the targets being set here.
    /// </summary>
    public void Awake()
    {
        var rect = GetComponent<RectTransform>();
        foreach (var requirement in requirements)
        {
            requirement.Initialize(rect);
        }
    }

    public void Start()
    { 
    }

    public void CheckAll()
    {
        // Runs every Condition on this GameObject, this one included, in GetComponents order, and
        // each fires its own true or false action.
        var conditions = gameObject.GetComponents<Condition>();
        foreach (var condition in conditions)
        {
            condition.CheckCondition();
        }
    }

    public void CheckAllUntilTrue()
    {
        // Stops at the first true Condition after its true action fires; the ones before it have
        // already fired their false actions.
        var conditions = gameObject.GetComponents<Condition>();
        foreach (var condition in conditions)
        {
            if (condition.CheckConditionBool())
            {
                return;
            }
        }
    }

    public void CheckCondition()
    {
        CheckConditionBool();
    }

    /// <summary>
    /// Exactly one of the two actions fires per call, and the result is returned for
    /// CheckAllUntilTrue.
    /// </summary>
    bool CheckConditionBool()
    {
        var check = IsTrueCondition();
        if (check)
        {
            OnConditionTrueAction();
        }
        else
        {
            OnFalseAction();
        }
        return check;
    }

    public override bool IsTrueCondition()
    {
        if (onlyWhenEnabled && !isActiveAndEnabled)
        {
            return false;
        }

        bool check = false;

        // An empty list passes this test and All on it is true, so a Condition without
        // requirements is true.
        var isAnd = requirements.All(requirement => requirement.@operator == Requirement.Operator.And);
        if (isAnd)
        {
            // All stops at the first failing requirement.
            check = requirements.All(requirement => requirement.Check());
        }
        else
        {
            // Mixed operators fold left to right with no precedence, and the first requirement's
            // operator is ignored: A, Or B, And C gives (A || B) && C. Short-circuiting skips a
            // Check that cannot change the outcome.
            for (int i = 0, n = requirements.Count; i < n; i++)
            {
                var requirement = requirements[i];
                if (i > 0)
                {
                    if (requirement.@operator == Requirement.Operator.And)
                    {
                        check = check && requirement.Check();
                    }
                    else
                    {
                        check = check || requirement.Check();
                    }
                }
                else
                {
                    check = requirement.Check();
                }
            }
        }

        return check;
    }

    void OnFalseAction()
    {
        onFalseAction.Invoke();
    }
}
