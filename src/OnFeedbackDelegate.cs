/*
 * Callback that takes no arguments and returns feedback text as a string.
 */
using System;

public delegate String OnFeedbackDelegate();
