// Stand-in for the InControl asset-store package: only what the game calls; actions read UnityEngine.Input.
// Keyboard bindings only. Every value is read from the keys the host holds this frame, and the
// previous frame's value from GetKey/GetKeyDown/GetKeyUp, so nothing has to be polled each frame.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public enum Key
    {
        Space,
        X,
        Backspace,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        A,
        D,
        W,
        S
    }

    /// <summary>A control with one value: pressed when the value is not zero.</summary>
    public abstract class OneAxisInputControl
    {
        /// <summary>The value now, or on the previous frame.</summary>
        protected abstract float ReadValue(bool previousFrame);

        public float Value { get { return ReadValue(false); } }
        internal float LastValue { get { return ReadValue(true); } }
        public bool IsPressed { get { return Value != 0f; } }
        public bool WasPressed { get { return IsPressed && LastValue == 0f; } }
        public bool WasReleased { get { return !IsPressed && LastValue != 0f; } }

        /// <summary>Whether a key was held on the frame asked about.</summary>
        internal static bool Held(KeyCode key, bool previousFrame)
        {
            if (!previousFrame)
                return Input.GetKey(key);
            // Held last frame: still held and not new this frame, or let go this frame.
            return Input.GetKey(key) ? !Input.GetKeyDown(key) : Input.GetKeyUp(key);
        }
    }

    public abstract class BindingSource
    {
        public abstract string Name { get; }
        public abstract string DeviceName { get; }

        internal abstract float ReadValue(bool previousFrame);
    }

    /// <summary>A key, or a combination of keys that must all be held.</summary>
    public class KeyBindingSource : BindingSource
    {
        private readonly Key[] keys;

        public KeyBindingSource(params Key[] keys)
        {
            this.keys = keys;
        }

        public override string Name
        {
            get
            {
                var names = new List<string>();
                foreach (Key key in keys)
                    names.Add(KeyName(key));
                return string.Join(" + ", names);
            }
        }

        public override string DeviceName { get { return "Keyboard"; } }

        internal override float ReadValue(bool previousFrame)
        {
            if (keys.Length == 0)
                return 0f;
            foreach (Key key in keys)
            {
                if (!OneAxisInputControl.Held(ToKeyCode(key), previousFrame))
                    return 0f;
            }
            return 1f;
        }

        private static string KeyName(Key key)
        {
            switch (key)
            {
                case Key.LeftArrow: return "Left Arrow";
                case Key.RightArrow: return "Right Arrow";
                case Key.UpArrow: return "Up Arrow";
                case Key.DownArrow: return "Down Arrow";
                default: return key.ToString();
            }
        }

        private static KeyCode ToKeyCode(Key key)
        {
            switch (key)
            {
                case Key.Space: return KeyCode.Space;
                case Key.X: return KeyCode.X;
                case Key.Backspace: return KeyCode.Backspace;
                case Key.LeftArrow: return KeyCode.LeftArrow;
                case Key.RightArrow: return KeyCode.RightArrow;
                case Key.UpArrow: return KeyCode.UpArrow;
                case Key.DownArrow: return KeyCode.DownArrow;
                case Key.A: return KeyCode.A;
                case Key.D: return KeyCode.D;
                case Key.W: return KeyCode.W;
                case Key.S: return KeyCode.S;
                default: throw new System.ArgumentOutOfRangeException("key");
            }
        }
    }

    /// <summary>A named action: its value is the largest of its bindings' values.</summary>
    public class PlayerAction : OneAxisInputControl
    {
        private readonly List<BindingSource> bindings = new List<BindingSource>();

        public PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            Bindings = bindings.AsReadOnly();
        }

        public string Name { get; private set; }
        public ReadOnlyCollection<BindingSource> Bindings { get; private set; }

        public void AddDefaultBinding(params Key[] keys)
        {
            AddDefaultBinding(new KeyBindingSource(keys));
        }

        public void AddDefaultBinding(BindingSource binding)
        {
            bindings.Add(binding);
        }

        protected override float ReadValue(bool previousFrame)
        {
            float value = 0f;
            foreach (BindingSource binding in bindings)
            {
                float v = binding.ReadValue(previousFrame);
                if (v > value)
                    value = v;
            }
            return value;
        }
    }

    /// <summary>
    /// Two axes from four actions: X = right - left, Y = up - down, a diagonal clamped to length 1
    /// as InControl's circular dead zone does.
    /// </summary>
    public class PlayerTwoAxisAction
    {
        private readonly PlayerAction negativeXAction;
        private readonly PlayerAction positiveXAction;
        private readonly PlayerAction negativeYAction;
        private readonly PlayerAction positiveYAction;

        internal PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            this.negativeXAction = negativeXAction;
            this.positiveXAction = positiveXAction;
            this.negativeYAction = negativeYAction;
            this.positiveYAction = positiveYAction;
        }

        public Vector2 Value { get { return Read(false); } }
        public Vector2 LastValue { get { return Read(true); } }
        public float X { get { return Value.x; } }
        public float Y { get { return Value.y; } }

        public bool IsPressed
        {
            get
            {
                Vector2 value = Value;
                return value.x != 0f || value.y != 0f;
            }
        }

        private Vector2 Read(bool previousFrame)
        {
            float x = Axis(negativeXAction, positiveXAction, previousFrame);
            float y = Axis(negativeYAction, positiveYAction, previousFrame);
            float length = (float)System.Math.Sqrt(x * x + y * y);
            if (length > 1f)
            {
                x /= length;
                y /= length;
            }
            return new Vector2(x, y);
        }

        private static float Axis(PlayerAction negative, PlayerAction positive, bool previousFrame)
        {
            float n = previousFrame ? negative.LastValue : negative.Value;
            float p = previousFrame ? positive.LastValue : positive.Value;
            return p - n;
        }
    }

    /// <summary>A game's action set derives from this and creates its actions in its constructor.</summary>
    public abstract class PlayerActionSet
    {
        protected PlayerAction CreatePlayerAction(string name)
        {
            return new PlayerAction(name, this);
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
        }
    }

    /// <summary>One control of a device, here read from one key.</summary>
    public class InputControl : OneAxisInputControl
    {
        private readonly KeyCode key;

        internal InputControl(KeyCode key)
        {
            this.key = key;
        }

        protected override float ReadValue(bool previousFrame)
        {
            return Held(key, previousFrame) ? 1f : 0f;
        }
    }

    /// <summary>The keyboard as the one device: Command is Return; there is no motor to vibrate.</summary>
    public class InputDevice
    {
        private readonly InputControl command = new InputControl(KeyCode.Return);

        public InputControl Command { get { return command; } }

        public void Vibrate(float intensity)
        {
        }
    }

    public static class InputManager
    {
        private static readonly InputDevice activeDevice = new InputDevice();

        public static InputDevice ActiveDevice { get { return activeDevice; } }
    }
}
