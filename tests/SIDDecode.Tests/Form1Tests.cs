/*
 * Tests Form1 by showing it, typing a SID and clicking its button, then checking the result boxes
 * or whether another window opened during the click.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SIDDecode.Tests;

public class Form1Tests
{
    // Shows the window as Main does, types the SID and clicks "Decode SID"; closes the error box if one comes up.
    private static Form1 ShowAndDecode(string sid, out bool errorShown)
    {
        bool shown = false;
        using var timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(open => !(open is Form1));
            shown |= box != null;
            box?.Close();
        };
        // Started before the click, since a modal box would hold PerformClick until it closes;
        // each 100 ms tick closes any open form that is not Form1 and records that one was seen.
        timer.Start();
        var form = new Form1();
        form.Show();
        form.TextBox1.Text = sid;
        form.Button1.PerformClick();
        // Read only after PerformClick returns, so every tick during the click has already been
        // counted.
        errorShown = shown;
        return form;
    }

    [Fact]
    public void WindowHasItsTitleAndIcon()
    {
        using var form = new Form1();
        Assert.Equal("SIDDecode", form.Text);
        Assert.Equal(16, form.Icon.Width);
    }

    [Fact]
    public void DecodesASidIntoUsernameAndDomain()
    {
        using var form = ShowAndDecode("S-1-5-32-544", out bool errorShown);
        Assert.False(errorShown);
        Assert.Equal("Administrators", form.TextBox2.Text);
        Assert.Equal("BUILTIN", form.TextBox3.Text);
    }

    [Fact]
    public void EmptySidShowsTheErrorBoxAndFillsNothing()
    {
        using var form = ShowAndDecode("", out bool errorShown);
        Assert.True(errorShown);
        // The empty SID fails, so the username box keeps its empty start value.
        Assert.Equal("", form.TextBox2.Text);
    }
}
