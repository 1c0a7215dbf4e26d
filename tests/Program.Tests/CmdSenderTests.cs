using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Bralefen.Common;
using UnityStandIn;
using Xunit;

static class LocalModeFirst
{
	// A game run without GameApp is in local mode: iG_cmdSender picks its mode once, when first
	// touched, by whether ClientNetwork exists, and a ClientNetwork once made stays (the start tests
	// make one). So the sender is touched before any test runs, as a game scene started alone would.
	[ModuleInitializer]
	internal static void TouchCmdSender() { _ = iG_cmdSender.Instance; }
}

public class CmdSenderTests
{
	[Fact]
	public void LocalCommandGoesToTheLocalServerAndItsReplyComesATenthOfASecondLater()
	{
		Host.Reset();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		List<Command> toServer = new List<Command>(), toLocal = new List<Command>(), toGame = new List<Command>();
		// As a game's local server does: read the request, answer through SendToClientCommand.
		iG_cmdSender.Instance.setSendFunc(toServer.Add, cmd =>
		{
			toLocal.Add(cmd);
			Command reply = new Command(0x82);
			reply.WriteInt32(cmd.ReadInt32() * 2);
			iG_cmdSender.Instance.SendToClientCommand(reply);
		});
		iG_cmdSender.Instance.setRecvFunc(toGame.Add);

		Command bet = new Command(0x02);
		bet.WriteInt32(450);
		iG_cmdSender.Instance.SendToServerCommand(bet);
		Assert.Single(toLocal);
		Assert.Empty(toServer);
		Host.Frames(2);
		Assert.Empty(toGame);
		Host.Frame();
		Command reply = Assert.Single(toGame);
		Assert.Equal(0x82u, reply.type);
		Assert.Equal(900, reply.ReadInt32());
		Host.Frames(10);
		Assert.Single(toGame);
	}

	[Fact]
	public void ClearRunsThePendingCallsAtOnceAndEndsTheCaller()
	{
		Host.Reset();
		List<object> calls = new List<object>();
		iG_AfterCall after = iG_AfterCall.Instance;
		after.call(5f, calls.Add, "first");
		after.call(2f, calls.Add, "second");
		Host.Frame();

		after.clear();
		Assert.Equal(new object[] { "first", "second" }, calls);
		Host.Frame();
		Assert.True(after == null);
		Host.Frames(200);
		Assert.Equal(2, calls.Count);
	}
}
