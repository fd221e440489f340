using System;
using MineRia;
using XPression;
using System.Threading;

namespace SolvaNex
{
  /// <summary>
  /// Thin wrapper over one xpAnimController. Every member forwards to m_xpAnim, so a null
  /// controller makes every call other than Controller throw.
  /// </summary>
  public class BLXpAnimController
  {
    //++++++++++++++++++++++++++++++++++++++++++++
    // PRIVATE MEMBERS
    //
    private XPression.xpAnimController m_xpAnim = null;

    //++++++++++++++++++++++++++++++++++++++++++++
    // PUBLIC MEMBERS
    //
    public XPression.xpAnimController Controller { get { return m_xpAnim; } }

    public BLXpAnimController(XPression.xpAnimController animController)
    {
      this.m_xpAnim = animController;
    }

    public int Duration { get { return m_xpAnim.Duration; } }

    public int Position
    {
      // The controller's position is narrowed to int here, so callers compare whole frames.
      get { return (int)m_xpAnim.Position; }
      set { m_xpAnim.Position = value; }
    }

    public void Stop()
    {
      m_xpAnim.Stop();
    }

    #region PlayForced

    public bool PlayForced(bool bOn, bool bWait)
    {
      return this.PlayForced(bOn, 0, m_xpAnim.Duration, bWait);
    }

    //
    // Forcibly plays the AnimController regardless of its current state.
    //
    public bool PlayForced(bool bOn, int nOffFrame, int nOnFrame, bool bWait)
    {
      try
      {
        if (bOn)
        {
          m_xpAnim.PlayRange(nOffFrame, nOnFrame);
          if (bWait)
          {
            int nTries = 0;
            // Each try sleeps 100 ms, so the wait is capped at range / 3 + 1 tries. For 0→90 that
            // is 31 tries, about 3.1 s. If nOnFrame is below nOffFrame the cap is zero or less and
            // no wait happens.
            int nMax = ((nOnFrame - nOffFrame) / 3) + 1;
            while (m_xpAnim.Position < nOnFrame && nTries < nMax)
            {
              Thread.Sleep(100);		// Wait 0.100 of a second
              nTries++;
            }
          }
        }
        else
        {
          m_xpAnim.PlayRange(nOnFrame, nOffFrame);
          if (bWait)
          {
            int nTries = 0;
            int nMax = ((nOnFrame - nOffFrame) / 3) + 1;    // divide by 3 assuming 30fps and want to wait 0.1 sec
            while (m_xpAnim.Position > nOffFrame && nTries < nMax)
            {
              Thread.Sleep(100);		// Wait 0.100 of a second
              nTries++;
            }
          }
        }

        // True means the range was started. A wait that ran out of tries still returns true.
        return true;
      }
      catch (Exception ex)
      {
        ErrorLog.Log(ErrorLogType.Info, "Unable to forcibly play AnimController '" + m_xpAnim.Name + "'. Reason: " + ex.Message);
      }
      return false;
    }

    public bool PlayForced(bool bOn, int nOnFrame, bool bWait)
    {
      return this.PlayForced(bOn, 0, nOnFrame, bWait);
    }

    #endregion


    #region Play

    //
    // Plays the AnimController only when it's appropriate:
    //		1. On: When the AnimController is in an "off" state (i.e. at the nOffFrame)
    //		2. Off: When the AnimController is in an "on" state (i.e. between nOffFrame & nEndFrame)
    //
    public bool Play(bool bOn, bool bWait)
    {
      return this.Play(bOn, 0, m_xpAnim.Duration, bWait);
    }

    //
    // On=true: Plays it forwards (e.g. in) IF it's currently "offstate" (e.g. on frame 0)
    // On=false: Plays it backwards IF it's currently in an "onstate" (e.g. between frame [0 > duration])
    //
    public bool Play(bool bOn, int nOffFrame, int nOnFrame, bool bWait)
    {
      // Forward play starts only when the position is at or before the off frame. A call to play
      // on while already on returns false without touching the controller. So does a call to play
      // off while at or before the off frame.
      if (bOn && m_xpAnim.Position <= nOffFrame)
      {
        m_xpAnim.PlayRange(nOffFrame, nOnFrame);
        if (bWait)
        {
          int nTries = 0;
          int nMax = ((nOnFrame - nOffFrame) / 3) + 1;    // divide by 3 assuming 30fps and want to wait 0.1 sec
          while (m_xpAnim.Position < nOnFrame && nTries < nMax)
          {
            Thread.Sleep(100);		// Wait 0.100 of a second
            nTries++;
          }
        }
        return true;
      }
      else if (!bOn && m_xpAnim.Position > nOffFrame)
      {
        // Reverse play starts at the current position, not at nOnFrame, so a half-played animation
        // backs out from where it is. At frame 40 with nOnFrame 60 it plays 40→0, and the wait cap
        // uses the 40-frame span.
        if (nOnFrame > m_xpAnim.Position)
          nOnFrame = (int)m_xpAnim.Position;

        m_xpAnim.PlayRange(nOnFrame, nOffFrame);
        if (bWait)
        {
          int nTries = 0;
          int nMax = ((nOnFrame - nOffFrame) / 3) + 1;    // divide by 3 assuming 30fps and want to wait 0.1 sec
          while (m_xpAnim.Position > nOffFrame && nTries < nMax)
          {
            Thread.Sleep(100);		// Wait 0.100 of a second
            nTries++;
          }
        }
        return true;
      }
      else    // do nothing
        return false;
    }

    public bool Play(bool bOn, int nOnFrame, bool bWait)
    {
      return this.Play(bOn, 0, nOnFrame, bWait);
    }

    public bool IsStateON(int nOnFrame)
    {
      // Exact match only. A position between frames or past nOnFrame reports off.
      return (m_xpAnim.Position == nOnFrame) ? true : false;
    }

    public bool IsStateRangeON(int nOnFrameMin, int nOnFrameMax)
    {
      return (m_xpAnim.Position >= nOnFrameMin && m_xpAnim.Position <= nOnFrameMax) ? true : false;
    }

    //
    // Waits for the animation to complete before returning.
    //
    public void WaitFor(bool bOn)
    {
      int nTries = 0;
      // The cap always uses the full Duration, whatever frame the animation is currently at.
      int nMax = (m_xpAnim.Duration / 3) + 1;         // divide by 3 assuming 30fps and want to wait 0.1 sec

      if (bOn)
      {
        while (m_xpAnim.Position < m_xpAnim.Duration && nTries < nMax)
        {
          Thread.Sleep(100);		// Wait 0.100 of a second
          nTries++;
        }
      }
      else
      {
        while (m_xpAnim.Position > 0 && nTries < nMax)
        {
          Thread.Sleep(100);		// Wait 0.100 of a second
          nTries++;
        }
      }
    }
    #endregion

  }
}
