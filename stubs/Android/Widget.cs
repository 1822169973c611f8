// Stand-in for Mono.Android's Android.Views and Android.Widget: only the members the app calls,
// under Xamarin's names; a tap (Android.App.Host.Tap) does what a finger does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        EventHandler click;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public virtual int Id { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }

        // wie SetOnClickListener: wer auf Klicks hört, macht die View klickbar
        public event EventHandler Click
        {
            add { click += value; Clickable = true; }
            remove { click -= value; }
        }

        public virtual bool PerformClick()
        {
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        /// <summary>
        /// Both background setters do nothing here, while Android changes the view's background.
        /// </summary>
        public void SetBackgroundResource(int resid) { }
        public virtual void SetBackgroundColor(Color color) { }

        public T FindViewById<T>(int id) where T : View
        {
            if (Id == id && this is T t) { return t; }
            if (this is ViewGroup g)
            {
                for (int i = 0; i < g.ChildCount; i++)
                {
                    var v = g.GetChildAt(i).FindViewById<T>(id);
                    if (v != null) { return v; }
                }
            }
            return null;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        public virtual void AddView(View child) => children.Add(child);
        public virtual void RemoveView(View view) => children.Remove(view);
    }
}

namespace Android.Widget
{
    using Android.Text;
    using Java.Lang;
    using Android.Text.Method;
    using Android.Views;

    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }

    public class ScrollView : ViewGroup { public ScrollView(Context context) : base(context) { } }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";
        public ICharSequence TextFormatted { set { Text = value?.ToString() ?? ""; } }
        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        public Typeface Typeface { get; private set; }
        public IMovementMethod MovementMethod { get; set; }

        /// <summary>
        /// Empty here, while Android changes the text color.
        /// </summary>
        public void SetTextColor(Color color) { }
        /// <summary>
        /// The tf argument is ignored, so the default family in the given style is always used.
        /// Android derives the typeface from tf when tf is given.
        /// </summary>
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = Typeface.DefaultFromStyle(style); }
    }

    public class Button : TextView { public Button(Context context) : base(context) { Clickable = true; } }

    public class EditText : TextView { public EditText(Context context) : base(context) { Clickable = true; } }

    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        // wie Android: nur eine Änderung meldet sich, ob vom Finger oder aus dem Code
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) { return; }
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle() { Checked = !Checked; }

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }

    public class Switch : CompoundButton { public Switch(Context context) : base(context) { } }

    public class SeekBar : View
    {
        int progress;

        public SeekBar(Context context) : base(context) { Clickable = true; }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Lowering Max here leaves a larger Progress above it, while Android's SeekBar reduces the
        /// progress to the new maximum.
        /// </summary>
        public int Max { get; set; } = 100;

        public int Progress
        {
            get => progress;
            set { SetProgress(value, false); }
        }

        // Android hält den Wert zwischen 0 und Max und meldet nur Änderungen
        internal void SetProgress(int value, bool fromUser)
        {
            value = Math.Clamp(value, 0, Max);
            if (value == progress) { return; }
            progress = value;
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(value, fromUser));
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(int progress, bool fromUser) { Progress = progress; FromUser = fromUser; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }
}
