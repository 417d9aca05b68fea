// Stand-in for the Android web view's own script: the message channel that blazor.webview.js uses
// (window.external), over a WebSocket to the BlazorWebView stand-in, and the geolocation prompt that the
// web view hands to its chrome client. Then it starts Blazor, as MAUI's web view does.
(() => {
    const channel = new WebSocket(`ws://${location.host}/`), receivers = [], asking = [];
    const geolocation = navigator.geolocation, getPosition = geolocation?.getCurrentPosition.bind(geolocation);
    window.external = { sendMessage: message => channel.send(message), receiveMessage: receiver => receivers.push(receiver) };
    channel.onopen = () => Blazor.start();
    channel.onmessage = ({ data }) => {
        if (!data.startsWith('__geo:')) return receivers.forEach(receiver => receiver(data));
        const [success, error, options] = asking.shift();
        data == '__geo:1' ? getPosition(success, error, options) : error?.({ code: 1, message: 'User denied Geolocation' });
    };
    if (geolocation) geolocation.getCurrentPosition = (...request) => asking.push(request) && channel.send('__geo:' + location.origin);
})();
