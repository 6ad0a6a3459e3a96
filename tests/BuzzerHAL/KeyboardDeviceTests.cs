/*
 * Drives the keyboard buzzer device through a form whose key presses are raised directly, and
 * records each buzz as the handset number followed by the state's AsString text. Listen subscribes
 * before Connect, so every buzz after connecting is recorded in order. The tests then check which
 * keys buzz handsets, give answers, or stay silent as keypads are removed, keys are locked, and
 * the device is disconnected.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BuzzerHAL;
using Xunit;

namespace Quiz.Tests.BuzzerHAL
{
  public class KeyboardDeviceTests
  {
    private class KeyForm : Form
    {
      public void Key(Keys key)
      {
        // OnKeyDown is protected, so this wrapper lets the test raise the form's KeyDown event,
        // which the device listens to once connected.
        OnKeyDown(new KeyEventArgs(key));
      }
    }

    private static List<string> Listen(IBuzzerHAL hal)
    {
      var buzzes = new List<string>();
      // For example, handset 2 buzzing in with state R is recorded as "2R".
      hal.OnBuzz += (handset, state) => buzzes.Add(handset + state.AsString());
      return buzzes;
    }

    [Fact]
    public void DigitsBuzzTheHandsetsOfTheKeypadStringAndTheNumPadAnswers()
    {
      using (var form = new KeyForm())
      using (IBuzzerHAL hal = Factory.Create(Device.KEYBOARD))
      {
        var buzzes = Listen(hal);
        // D2 buzzes handset 2 ("2R"). D5 is not in "1,2,3" and stays silent. The first NumPad3
        // records answer C for handset 2. Once LockKey("3") has run, the second NumPad3 records
        // nothing.
        Assert.True(hal.Connect(form, "1,2,3", 1));
        form.Key(Keys.D2);
        form.Key(Keys.D5);
        form.Key(Keys.NumPad3);
        hal.LockKey("3");
        form.Key(Keys.NumPad3);
        Assert.Equal(new[] { "2R", "2C" }, buzzes);
      }
    }

    [Fact]
    public void RemovedKeypadsAndLockedKeysStayQuietUntilRestored()
    {
      using (var form = new KeyForm())
      using (IBuzzerHAL hal = Factory.Create(Device.Keyboard))
      {
        var buzzes = Listen(hal);
        // The range "1-10" gives ten handsets.
        hal.Connect(form, "1-10", 1);
        Assert.Equal(10, hal.HandsetCount);
        hal.RemoveKeypad(4);
        form.Key(Keys.D4);
        hal.RestoreKeypads();
        form.Key(Keys.D4);
        hal.LockKeys();
        form.Key(Keys.D0);
        hal.UnlockAllKeys();
        form.Key(Keys.D0);
        hal.Disconnect();
        form.Key(Keys.D1);
        // D4 is silent while keypad 4 is removed and gives "4R" after RestoreKeypads. D0 is silent
        // under LockKeys and gives "10R" once the keys are unlocked. D1 after Disconnect gives
        // nothing.
        Assert.Equal(new[] { "4R", "10R" }, buzzes);
      }
    }
  }
}
