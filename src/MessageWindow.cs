/*
 * Queues messages and shows them on the attached UILabel at a rate of one every half second, each
 * time with the previously shown message above the new one.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class MessageWindow : MonoBehaviour
{
	private UILabel label;
	private string currentMessage = string.Empty;
	private Queue<string> queue = new Queue<string>();

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public void message(string mes)
	{
		queue.Enqueue(mes);
		// Starts Process only if nothing is already invoking, so many calls share one repeating
		// timer.
		if (!IsInvoking())
		{
			InvokeRepeating("Process", 0.0f, 0.5f);
		}
	}

	private void Process()
	{
		if (queue.Count == 0)
		{
			// Stops the timer once the queue is empty, and the next message call restarts it.
			CancelInvoke();
		}
		else
		{
			label.text = currentMessage + "\n" + queue.Peek() + "\n";
			currentMessage = queue.Peek();
			queue.Dequeue();
		}
	}
}
