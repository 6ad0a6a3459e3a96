/*
 * Shows that a client reaching the reply server over IPC can drive the buzzer device and receive
 * its buzzes. A HiddenForm runs its own message loop on a separate STA thread. Once the form has
 * loaded, the test gets the server at its IPC address and subscribes a remote Client. Presses are
 * made on the form's private device on the UI thread, then the built-in simulator is started. Each
 * buzz the server calls back arrives in Client.Buzzes as the keypad number followed by the button
 * letters.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using BuzzerHAL;
using BuzzerHAL.Hardware;
using ReplySvr;
using Xunit;

namespace Quiz.Tests.ReplySvr
{
  public class ReplyServerTests
  {
    /// <summary>The client's side of the events: remote, so the server calls it back over the channel.</summary>
    public class Client : MarshalByRefObject
    {
      /// <summary>
      /// Filled on the remoting thread that delivers callbacks and drained by the test thread;
      /// TryTake waits with a timeout instead of polling.
      /// </summary>
      public readonly BlockingCollection<string> Buzzes = new BlockingCollection<string>();

      public void OnBuzz(int nKeyPad, ButtonStates state)
      {
        // A press of button A on keypad 4 arrives as "4A".
        Buzzes.Add(nKeyPad + state.AsString());
      }
    }

    [Fact]
    public void ClientOverIpcDrivesTheDeviceAndGetsBuzzesFromItAndFromTheSimulator()
    {
      HiddenForm form = null;
      // Signalled from Load so that the test does not ask for the server before the form is
      // running.
      var loaded = new ManualResetEvent(false);
      var ui = new Thread(() =>
      {
        form = new HiddenForm();
        form.Load += delegate { loaded.Set(); };
        Application.Run(form);
      });
      // Windows Forms needs a single-threaded apartment, and it must be set before Start.
      ui.SetApartmentState(ApartmentState.STA);
      ui.Start();
      Assert.True(loaded.WaitOne(20000));
      try
      {
        // GetObject only builds a proxy for the URL; the next assert confirms that calls go over
        // the channel.
        var server = (ReplyServerImpl)Activator.GetObject(typeof(ReplyServerImpl), "ipc://localhost:9090/ReplyServer");
        Assert.True(RemotingServices.IsTransparentProxy(server));
        var client = new Client();
        server.OnBuzz += client.OnBuzz;

        // "1-10" names ten keypads, which HandsetCount must report.
        Assert.True(server.Connect("1-10", 0));
        Assert.Equal(10, server.HandsetCount());
        var device = (HardwareDevice)typeof(HiddenForm).GetField("_buzzerHAL", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        server.LockKey("1");
        // Invoke runs the press on the thread that owns the form and its device.
        form.Invoke(new MethodInvoker(() => device.Press(3, new ButtonStates { A = true })));
        server.UnlockAllKeys();
        // The first buzz taken must come from keypad 4, so the press on keypad 3 made while the
        // lock was set must not produce one.
        form.Invoke(new MethodInvoker(() => device.Press(4, new ButtonStates { A = true })));
        string buzz;
        Assert.True(client.Buzzes.TryTake(out buzz, 10000));
        Assert.Equal("4A", buzz);

        // the simulator: keypads 1..50 each buzz A..E once, over 20 seconds
        MethodInfo start = typeof(HiddenForm).GetMethod("buttonStart_Click", BindingFlags.NonPublic | BindingFlags.Instance);
        // The private click handler is called with a null sender, just as the Start button would
        // call it.
        form.Invoke(new MethodInvoker(() => start.Invoke(form, new object[] { null, EventArgs.Empty })));
        Assert.True(client.Buzzes.TryTake(out buzz, 10000));
        Assert.Matches("^1[A-E]$", buzz);
      }
      finally
      {
        // Close runs on the UI thread so that Application.Run returns; the join waits at most ten
        // seconds.
        form.Invoke(new MethodInvoker(form.Close));
        ui.Join(10000);
      }
    }
  }
}
