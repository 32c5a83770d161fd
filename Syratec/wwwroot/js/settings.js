// Draws the memory slider's filled line and dot at the input's value, and keeps them there as the
// slider moves. The MineCraft settings tab calls onLoad after its first render.
function onLoad(tries) {
    var input = document.getElementById('input');
    if (!input) {
        // The tab's first render can reach the page just after this call: look again shortly.
        tries = tries || 0;
        if (tries < 50) setTimeout(function () { onLoad(tries + 1); }, 20);
        return;
    }
    var line = document.querySelector('.active-line');
    var dot = document.querySelector('.active-dot');
    function draw() {
        var percent = (input.value - input.min) / (input.max - input.min) * 100;
        if (line) line.style.width = percent + '%';
        if (dot) dot.style.left = percent + '%';
    }
    draw();
    input.addEventListener('input', draw);
}
